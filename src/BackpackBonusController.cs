/*
 * Tracks whether the configured bonus is attached by listening to bonus events. While it is
 * attached, every backpack-attach event from a runner passes each of its resources to the level's
 * ModifyResourceCount. Both listeners are added in Start and removed in OnDestroy.
 */
using Belmera.Common.Events;
using Belmera.Game.Bonuses;
using Belmera.Game.LevelObject.Components.Runner;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

public class BackpackBonusController : MonoBehaviour
{
    [SerializeField]
    private Bonus backpackBonus;

    private bool isActive;

    private void Start()
    {
        SceneSingleton<EventManager>.Instance.AddEventListener<RunnerBackpackEvent>(OnRunnerBackpackEvent);
        SceneSingleton<EventManager>.Instance.AddEventListener<BonusEvent>(OnBonusEvent);
    }

    private void OnBonusEvent(BonusEvent obj)
    {
        // Events for any other bonus are ignored, so only this bonus toggles the flag.
        if(obj.Target != backpackBonus)
        {
            return;
        }
        // Attach sets the flag and Detach clears it; other subtypes leave it unchanged.
        if(obj.EventSubtype == BonusEventType.Attach)
        {
            isActive = true;
        }
        
        if(obj.EventSubtype == BonusEventType.Detach)
        {
            isActive = false;
        }
    }

    private void OnRunnerBackpackEvent(RunnerBackpackEvent obj)
    {
        // Resources are passed on only for the attach subtype and only while the bonus is active.
        if (obj.EventSubtype == RunnerBackpackEventType.BackpackAttach && isActive)
        {
            foreach (var item in obj.Resources)
            {
                SceneSingleton<Belmera.Game.Level.Level>.Instance.ModifyResourceCount(item);
            }
        }
    }

    private void OnDestroy()
    {
        // The null checks allow teardown when the event manager is already gone.
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<RunnerBackpackEvent>(OnRunnerBackpackEvent);
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<BonusEvent>(OnBonusEvent);
    }
}
