using System.Collections.Generic;
using Belmera.Game.NavGraph;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Work
{
    public class WorkComponent : MonoBehaviour
    {
        public TaskInQueue CurrentTask { get; private set; }

        public IEnumerable<ResourceValue> GetResourcesForWorker(string stateName)
        {
            return null;
        }

        public (NavGraphPoint, float) GetNearestFreeWaypointWithDistance(IEnumerable<NavGraphEdge> from, bool includeBusy)
        {
            return (null, float.MaxValue);
        }
    }
}
