/*
 * An event targeting a level condition; its only subtype, Completed, reports the condition as met.
 */
using Belmera.Common.Events;

namespace Belmera.Game.Level
{
    public enum LevelConditionEventType
    {
        Completed
    }

    public class LevelConditionEvent : BaseEvent<LevelConditionEventType, LevelCondition>
    {
        public LevelConditionEvent(LevelConditionEventType subtype, LevelCondition condition)
        {
            EventSubtype = subtype;
            Target = condition;
        }
    }
}
