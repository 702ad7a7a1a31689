using System.Collections.Generic;
using UnityEngine;

namespace Belmera.Game.NavGraph
{
    public class NavGraphPoint : MonoBehaviour
    {
        public List<NavGraphEdge> AffectedEdges { get; } = new List<NavGraphEdge>();
    }
}
