/*
 * An event targeting the level: it started, was won (WON), or failed; LevelWonTrigger reacts only
 * to WON.
 */
using Belmera.Common.Events;

namespace Belmera.Game.Level
{
    public enum LevelEventType
    {
        LevelStart,
        WON,
        Failed
    }

    public class LevelEvent : BaseEvent<LevelEventType, Level>
    {
        public LevelEvent(LevelEventType subtype, Level level)
        {
            EventSubtype = subtype;
            Target = level;
        }
    }
}
