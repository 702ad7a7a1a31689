/*
 * Places a clickable hidden object that, in Start, picks the resource matching the current level's
 * number and removes itself at once if the level already holds that resource. A click during a
 * started level adds one of that resource to the level and spawns particles. It then passes the
 * player's persistent count for resourceName to the static HiddenObjectFoundHandler and destroys
 * the object.
 */
using System.Collections.Generic;
using Profile;
using Belmera.Common.Profiles;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;

public class MetaObject : MonoBehaviour
{
    /// <summary>
    /// Receives the profile's persistent count for resourceName each time an object is clicked.
    /// </summary>
    public static System.Action<int> HiddenObjectFoundHandler;
    [SerializeField] private string resourceName;
    private Resource objectResource;
    [SerializeField] private List<Resource> metaResources;
    private Belmera.Game.LevelObject.LevelObject levelObject;

    private int levelNum;
    [SerializeField] private GameObject particles;

    private void OnMouseDown()
    {
        if (!Belmera.Game.Level.Level.Instance.Started) return;

        ResourceValue resourceValue = new ResourceValue();
        resourceValue.Resource = objectResource;
        resourceValue.Count = 1;

        Belmera.Game.Level.Level.Instance.ModifyResourceCount(resourceValue);

        if (particles)
        {
            Instantiate(particles, transform.position, Quaternion.identity);
        }

        int resCount =
            ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().GetPersistentResourcesCount(resourceName);
        HiddenObjectFoundHandler(resCount);

        Destroy(gameObject);
    }

    private void Start()
    {
        levelNum = int.Parse((Belmera.Game.Level.Level.Instance.LevelConfig as Level.ValderaLevelConfig).LevelNum);

        int tempLevelNum = 0;
        foreach (Resource resource in metaResources)
        {
            // Resource names are resourceName followed by a level number: with resourceName "Gem",
            // an asset named "Gem3" yields 3 and matches level 3. A remainder that is not a number
            // makes int.Parse throw.
            tempLevelNum = int.Parse(resource.name.Replace(resourceName, string.Empty));
            if (levelNum == tempLevelNum)
            {
                objectResource = resource;
                break;
            }
        }

        if (objectResource != null && Belmera.Game.Level.Level.Instance.GetResourceCount(objectResource) > 0)
            Destroy(gameObject);
    }
}
