/*
 * Event raised on level unlocks; the constructor stores which kind of unlock it is as the event
 * subtype.
 */
using Belmera.Common.Events;
using Belmera.Common.Profiles;

namespace Map
{
    public class LevelUnlockEvent : BaseEvent<LevelUnlockEventType, string>
    {
        public LevelUnlockEvent(LevelUnlockEventType levelUnlockEventType)
        {
            EventSubtype = levelUnlockEventType;
        }
    }
}
