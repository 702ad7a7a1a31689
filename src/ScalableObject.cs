/*
 * Sets the object's local scale to a configured value whenever its own LevelObject changes into
 * the named state; the scale is never set back when it leaves that state.
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Utils.Singleton;
using UnityEngine;

public class ScalableObject : MonoBehaviour
{

    [SerializeField]
    private string targetState;

    [SerializeField]
    private Vector3 targetScale;

    private LevelObject levelObject;

    void Start()
    {
        levelObject = GetComponent<LevelObject>();

        SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);       
    }

    private void OnLevelObjectEvent(LevelObjectEvent obj)
    {
        // Instance ids match the event's target against this object's LevelObject, since the
        // listener also receives events from other level objects.
        if(obj.Target.GetInstanceID() != levelObject.GetInstanceID())
        {
            return;
        }

        if(obj.EventSubtype != LevelObjectEventType.StateChanged)
        {
            return;
        }
       
        if(levelObject.CurrentStateName == targetState)
        {

            transform.localScale = targetScale;
        }
    }

    private void OnDestroy()
    {
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }
}
