/*
 * The event a trigger handler dispatches with itself as target once its condition is met, as
 * LevelWonTrigger's handler does.
 */
using Belmera.Common.Events;

namespace Belmera.Common.Triggers
{
    public enum TriggerHandlerEventType
    {
        Activated
    }

    public class TriggerHandlerEvent : BaseEvent<TriggerHandlerEventType, ITriggerHandler>
    {
        public TriggerHandlerEvent(TriggerHandlerEventType subtype, ITriggerHandler handler)
        {
            EventSubtype = subtype;
            Target = handler;
        }
    }
}
