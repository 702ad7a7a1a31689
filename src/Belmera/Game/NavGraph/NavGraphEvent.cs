/*
 * An event targeting the nav graph; NavGraphPoint sends PassabilityChanged when a point's blocked
 * state flips.
 */
using Belmera.Common.Events;

namespace Belmera.Game.NavGraph
{
    public enum NavGraphEventType
    {
        PassabilityChanged
    }

    public class NavGraphEvent : BaseEvent<NavGraphEventType, NavGraph>
    {
        public NavGraphEvent(NavGraphEventType subtype, NavGraph navGraph)
        {
            EventSubtype = subtype;
            Target = navGraph;
        }
    }
}
