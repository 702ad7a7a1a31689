/*
 * In Awake each point makes its neighbour links mutual, records its passability, and starts
 * watching level object events. Only an actual flip of passability caused by its blocker produces
 * a NavGraphEvent, which targets the NavGraph singleton rather than the point. AffectedEdges
 * creates new edge objects to every neighbour each time it is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using UnityEngine;

namespace Belmera.Game.NavGraph
{
    /// <summary>
    /// A point of the graph, joined both ways to its neighbours. It is blocked while its blocker
    /// is in one of the blocking states; a change of passability raises NavGraphEvent.
    /// </summary>
    public class NavGraphPoint : MonoBehaviour
    {
        [SerializeField] private List<NavGraphPoint> _neighbours = new List<NavGraphPoint>();
        [SerializeField] private LevelObject.LevelObject _blocker;
        [SerializeField] private List<string> _blockingStates = new List<string>();
        private bool _wasPassable;

        public IEnumerable<NavGraphEdge> AffectedEdges => _neighbours.Select(neighbour => new NavGraphEdge(this, neighbour));

        public bool IsPassable => _blocker == null || !_blockingStates.Contains(_blocker.CurrentStateName);

        private void Awake()
        {
            // Example: if A lists B but B does not list A, A's Awake adds A to B, so whichever
            // point wakes first, the links end up mutual with no duplicates.
            foreach (var neighbour in _neighbours.Where(neighbour => !neighbour._neighbours.Contains(this)))
            {
                neighbour._neighbours.Add(this);
            }

            _wasPassable = IsPassable;
            EventManager.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
        }

        private void OnDestroy()
        {
            EventManager.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
        }

        private void OnLevelObjectEvent(LevelObjectEvent levelObjectEvent)
        {
            // Points without a blocker ignore every event, and comparing with _wasPassable drops
            // state changes that leave blocking as it was.
            if (_blocker != null && levelObjectEvent.Target == _blocker && IsPassable != _wasPassable)
            {
                _wasPassable = IsPassable;
                EventManager.Instance.DispatchEvent(new NavGraphEvent(NavGraphEventType.PassabilityChanged, NavGraph.Instance));
            }
        }
    }
}
