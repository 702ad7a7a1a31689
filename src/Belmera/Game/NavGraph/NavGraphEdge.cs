namespace Belmera.Game.NavGraph
{
    /// <summary>
    /// The way from a point to one of its neighbours; passable while both ends are.
    /// </summary>
    public class NavGraphEdge
    {
        public NavGraphEdge(NavGraphPoint from, NavGraphPoint to)
        {
            From = from;
            To = to;
        }

        public NavGraphPoint From { get; }
        public NavGraphPoint To { get; }
        public float Length => UnityEngine.Vector3.Distance(From.transform.position, To.transform.position);
        public bool IsPassable => From.IsPassable && To.IsPassable;
    }
}
