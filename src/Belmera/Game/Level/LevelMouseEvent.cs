using Belmera.Common.Events;
using UnityEngine;

namespace Belmera.Game.Level
{
    public enum LevelMouseEventType
    {
        CLICK_DOWN,
        CLICK_UP,
        MOUSE_EXIT
    }

    /// <summary>
    /// A mouse press, release or exit on a level object.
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
