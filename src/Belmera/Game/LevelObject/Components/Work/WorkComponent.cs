using System.Collections.Generic;
using System.Linq;
using Belmera.Game.NavGraph;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Work
{
    /// <summary>
    /// Where and how long workers work on a level object, and what they carry back for the state
    /// the object reaches (_rewards[i] for the state _rewardStates[i]).
    /// </summary>
    public class WorkComponent : MonoBehaviour
    {
        [SerializeField] private List<NavGraphPoint> _waypoints = new List<NavGraphPoint>();
        [SerializeField] private float _workTime = 1f;
        [SerializeField] private List<string> _rewardStates = new List<string>();
        [SerializeField] private List<ResourceValue> _rewards = new List<ResourceValue>();
        private NavGraphPoint _busyWaypoint;

        public TaskInQueue CurrentTask { get; private set; }
        public float WorkTime => _workTime;

        public IEnumerable<ResourceValue> GetResourcesForWorker(string stateName)
        {
            return _rewards.Where((reward, index) => _rewardStates[index] == stateName);
        }

        /// <summary>
        /// The waypoint with the cheapest path from the edges, skipping the busy one unless asked;
        /// (null, float.MaxValue) when none is reachable.
        /// </summary>
        public (NavGraphPoint, float) GetNearestFreeWaypointWithDistance(IEnumerable<NavGraphEdge> from, bool includeBusy)
        {
            (NavGraphPoint, float) nearest = (null, float.MaxValue);
            foreach (var waypoint in _waypoints.Where(waypoint => includeBusy || waypoint != _busyWaypoint))
            {
                var distance = NavGraph.NavGraph.Instance.GetPath(from, waypoint.AffectedEdges);
                if (distance < nearest.Item2)
                {
                    nearest = (waypoint, distance);
                }
            }

            return nearest;
        }

        public void Take(TaskInQueue taskInQueue, NavGraphPoint waypoint)
        {
            CurrentTask = taskInQueue;
            _busyWaypoint = waypoint;
        }

        public void Release()
        {
            CurrentTask = null;
            _busyWaypoint = null;
        }
    }
}
