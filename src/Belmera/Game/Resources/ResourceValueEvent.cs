using Belmera.Common.Events;

namespace Belmera.Game.Resources
{
    public enum ResourceValueEventType
    {
        Changed
    }

    /// <summary>
    /// A level resource changed; the target is the change.
    /// </summary>
    public class ResourceValueEvent : BaseEvent<ResourceValueEventType, ResourceValue>
    {
        public ResourceValueEvent(ResourceValueEventType subtype, ResourceValue change)
        {
            EventSubtype = subtype;
            Target = change;
        }
    }
}
