/*
 * A trigger asset for winning the level. Each GetHandler call returns a fresh handler that, once
 * started, listens for level events and ignores all but WON. On the first WON the handler
 * unsubscribes and dispatches TriggerHandlerEvent Activated with itself as target.
 */
using Belmera.Common.Events;
using Belmera.Common.Triggers;
using UnityEngine;

namespace Belmera.Game.Level
{
    /// <summary>
    /// Activates when the level is won; the level's end trigger.
    /// </summary>
    [CreateAssetMenu(menuName = "Triggers/LevelWonTrigger")]
    public class LevelWonTrigger : BaseTrigger
    {
        public override ITriggerHandler GetHandler()
        {
            return new Handler();
        }

        private class Handler : ITriggerHandler
        {
            public void Start()
            {
                EventManager.Instance.AddEventListener<LevelEvent>(OnLevelEvent);
            }

            private void OnLevelEvent(LevelEvent levelEvent)
            {
                if (levelEvent.EventSubtype != LevelEventType.WON)
                {
                    return;
                }

                // Unsubscribing before dispatching means a later WON, even one raised by a
                // listener of Activated, no longer reaches this handler, so it fires at most once.
                EventManager.Instance.RemoveEventListener<LevelEvent>(OnLevelEvent);
                EventManager.Instance.DispatchEvent(new TriggerHandlerEvent(TriggerHandlerEventType.Activated, this));
            }
        }
    }
}
