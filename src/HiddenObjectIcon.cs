/*
 * Shows the icon only when the nearest Button on this object or its parents is interactable and
 * the active profile holds exactly one of objectResource, and hides it otherwise.
 */
using Profile;
using Belmera.Common.Profiles;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

public class HiddenObjectIcon : MonoBehaviour
{
    [SerializeField] Resource objectResource = null;

    void Start()
    {
        var isShown = GetComponentInParent<Button>().interactable;
        isShown &= ((int)SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>()
                          .GetPersistentResourceCount(objectResource.name) == 1);
        gameObject.SetActive(isShown);
    }
}
