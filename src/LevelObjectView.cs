/*
 * Keeps a Text showing the current state name of the assigned LevelObject, updated on each of its
 * state-change events.
 */
using UnityEngine;
using Belmera.Utils.Singleton;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using UnityEngine.UI;

public class LevelObjectView : MonoBehaviour
{
    [SerializeField]
    private LevelObject levelObject;
    private Text text;
    private void Start()
    {
        text = GetComponent<Text>();
        // The text stays as set in the scene until the first state change arrives after Start.
        SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }

    private void OnLevelObjectEvent(LevelObjectEvent obj)
    {
        // Other event subtypes and other objects are filtered out before the text is touched.
        if(obj.EventSubtype != LevelObjectEventType.LevelObjectCurrentStateChanged)
        {
            return;
        }
        if (obj.Target != levelObject)
        {
            return;
        }

        text.text = levelObject.CurrentStateName;
    }

    private void OnDestroy()
    {
        // The null check allows teardown when the event manager is already gone.
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }
}
