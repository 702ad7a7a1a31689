namespace Belmera.Common.Events
{
    /// <summary>
    /// An event dispatched through the EventManager: a subtype and the object it is about.
    /// </summary>
    public abstract class BaseEvent<TSubtype, TTarget>
    {
        public TSubtype EventSubtype { get; protected set; }

        public TTarget Target { get; protected set; }
    }
}
