using Belmera.Common.Events;

namespace Belmera.Game.LevelObject
{
    /// <summary>
    /// StateChanged and STATE_CHANGED are older names of the same event.
    /// </summary>
    public enum LevelObjectEventType
    {
        LevelObjectCurrentStateChanged,
        StateChanged = LevelObjectCurrentStateChanged,
        STATE_CHANGED = LevelObjectCurrentStateChanged
    }

    public class LevelObjectEvent : BaseEvent<LevelObjectEventType, LevelObject>
    {
        public LevelObjectEvent(LevelObjectEventType subtype, LevelObject levelObject)
        {
            EventSubtype = subtype;
            Target = levelObject;
        }
    }
}
