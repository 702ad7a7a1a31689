using Belmera.Common.Events;
using UnityEngine;

namespace Belmera.Game.Level
{
    public enum LevelMouseEventType
    {
        CLICK_DOWN,
        CLICK_UP
    }

    /// <summary>
    /// A mouse press or release on a level object.
    /// </summary>
    public class LevelMouseEvent : BaseEvent<LevelMouseEventType, Component>
    {
        public LevelMouseEvent(LevelMouseEventType subtype, Component target)
        {
            EventSubtype = subtype;
            Target = target;
        }
    }
}
