using System.Collections.Generic;
using Belmera.Utils.Singleton;

namespace Belmera.Game.NavGraph
{
    public class NavGraph : SceneSingleton<NavGraph>
    {
        /// <summary>
        /// The cost of the shortest path between the two edge sets, or float.MaxValue when none.
        /// </summary>
        public float GetPath(IEnumerable<NavGraphEdge> from, IEnumerable<NavGraphEdge> to)
        {
            return float.MaxValue;
        }
    }
}
