using System.Collections.Generic;
using System.Linq;
using Belmera.Utils.Singleton;

namespace Belmera.Game.NavGraph
{
    public class NavGraph : SceneSingleton<NavGraph>
    {
        /// <summary>
        /// The cost of the shortest passable path from the points the first edges leave to one of
        /// the points the second edges leave, or float.MaxValue when none; the route, when given,
        /// receives the points of that path.
        /// </summary>
        public float GetPath(IEnumerable<NavGraphEdge> from, IEnumerable<NavGraphEdge> to, List<NavGraphPoint> route = null)
        {
            var targets = new HashSet<NavGraphPoint>(to.Select(edge => edge.From));
            var costs = new Dictionary<NavGraphPoint, float>();
            var previous = new Dictionary<NavGraphPoint, NavGraphPoint>();
            var open = new List<NavGraphPoint>();
            foreach (var point in from.Select(edge => edge.From).Distinct())
            {
                costs[point] = 0f;
                open.Add(point);
            }

            while (open.Count > 0)
            {
                var point = open.OrderBy(candidate => costs[candidate]).First();
                open.Remove(point);
                if (targets.Contains(point))
                {
                    route?.Clear();
                    for (var step = point; step != null; step = previous.TryGetValue(step, out var before) ? before : null)
                    {
                        route?.Insert(0, step);
                    }

                    return costs[point];
                }

                foreach (var edge in point.AffectedEdges.Where(edge => edge.IsPassable))
                {
                    var cost = costs[point] + edge.Length;
                    if (!costs.TryGetValue(edge.To, out var known) || cost < known)
                    {
                        costs[edge.To] = cost;
                        previous[edge.To] = point;
                        open.Add(edge.To);
                    }
                }
            }

            return float.MaxValue;
        }
    }
}
