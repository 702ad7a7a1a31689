/*
 * Moves its object along a route through NavGraphAgent and reports when the run ends. Run sets the
 * LevelObject's state, when there is one, then starts the agent; Update clears Running and
 * dispatches StateFinished once the agent reports Arrived. Stop sends an empty route and clears
 * Running, so no StateFinished follows.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.NavGraph;
using Belmera.Game.Resources;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Runner
{
    /// <summary>
    /// Runs its NavGraphAgent along a route in a named state of its level object; the end of a run
    /// raises StateFinished.
    /// </summary>
    public class RunnerComponent : MonoBehaviour
    {
        public bool Running { get; private set; }

        public void Run(IEnumerable<NavGraphPoint> route, string stateName)
        {
            var levelObject = GetComponent<LevelObject>();
            if (levelObject != null)
            {
                // Objects without a LevelObject still run; only the state change is skipped.
                levelObject.CurrentStateName = stateName;
            }

            GetComponent<NavGraphAgent>().Go(route);
            Running = true;
        }

        public void Stop()
        {
            GetComponent<NavGraphAgent>().Go(new NavGraphPoint[0]);
            Running = false;
        }

        public void AttachBackpack(IEnumerable<ResourceValue> resources)
        {
            EventManager.Instance.DispatchEvent(new RunnerBackpackEvent(RunnerBackpackEventType.BackpackAttach, this, resources));
        }

        private void Update()
        {
            // Running is cleared before the dispatch, so each run raises StateFinished at most
            // once even if Arrived stays true.
            if (Running && GetComponent<NavGraphAgent>().Arrived)
            {
                Running = false;
                EventManager.Instance.DispatchEvent(new RunnerComponentEvent(RunnerComponentEventType.StateFinished, this));
            }
        }
    }
}
