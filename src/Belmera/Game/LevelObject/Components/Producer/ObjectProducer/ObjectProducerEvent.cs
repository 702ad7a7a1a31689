/*
 * Events a producer dispatches with itself as target: a cycle started, its progress moved, or a
 * cycle finished.
 */
using Belmera.Common.Events;

namespace Belmera.Game.LevelObject.Components.Producer.ObjectProducer
{
    public enum ObjectProducerEventType
    {
        ProductionStarted,
        ProductionStateChanged,
        ProductionCompeted
    }

    public class ObjectProducerEvent : BaseEvent<ObjectProducerEventType, ObjectProducerComponent>
    {
        public ObjectProducerEvent(ObjectProducerEventType subtype, ObjectProducerComponent producer)
        {
            EventSubtype = subtype;
            Target = producer;
        }
    }
}
