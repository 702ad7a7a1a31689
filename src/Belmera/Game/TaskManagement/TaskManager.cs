using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.LevelObject.Components.Runner;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.LevelObject.Components.Worker;
using Belmera.Game.NavGraph;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.TaskManagement
{
    /// <summary>
    /// Gives tasks: the costs are paid at once (workers included, as a level resource), free
    /// workers run from the Main Base to the nearest free waypoint of the object's work, work, the
    /// object takes the state after the task, and the reward rides back to the base in a backpack.
    /// </summary>
    public class TaskManager : SceneSingleton<TaskManager>
    {
        private readonly Dictionary<TaskInQueue, Coroutine> _tasks = new Dictionary<TaskInQueue, Coroutine>();

        /// <summary>
        /// Null when refused: the object is busy, no free waypoint is reachable, or the costs are
        /// not available (then the tooltip lists the shortfall).
        /// </summary>
        public TaskInQueue AddTask(LevelObject.LevelObject target, Task task)
        {
            var work = target.GetComponent<WorkComponent>();
            var basePoint = GameObject.FindGameObjectWithTag("Main Base").GetComponent<NavGraphPoint>();
            var waypoint = work.GetNearestFreeWaypointWithDistance(basePoint.AffectedEdges, false).Item1;
            if (work.CurrentTask != null || waypoint == null)
            {
                return null;
            }

            var level = Level.Level.Instance;
            if (!task.IsTaskAvailable(target))
            {
                global::Level.Tooltip.Instance.Show(target, task, true);
                foreach (var cost in task.GetCurrentCosts(target).Where(cost => !cost.IsAvailable()))
                {
                    EventManager.Instance.DispatchEvent(
                        new global::Level.NoResourceEvent(global::Level.NoResourceEventType.NotEnough, cost.Resource));
                }

                return null;
            }

            var taskInQueue = new TaskInQueue(task, target);
            foreach (var cost in task.GetCurrentCosts(target))
            {
                taskInQueue.Workers.AddRange(FindObjectsOfType<WorkerComponent>()
                    .Where(worker => worker.CurrentTask == null && worker.Resource == cost.Resource)
                    .Take((int) cost.ResourceCount));
                taskInQueue.Workers.ForEach(worker => worker.CurrentTask = taskInQueue);
                level.ModifyResourceCount(new ResourceValue {Resource = cost.Resource, Count = -cost.ResourceCount});
            }

            work.Take(taskInQueue, waypoint);
            var state = target.GetStateNameAfterTask(null, task);
            var route = new List<NavGraphPoint>();
            NavGraph.NavGraph.Instance.GetPath(basePoint.AffectedEdges, waypoint.AffectedEdges, route);
            _tasks[taskInQueue] = StartCoroutine(Carry(taskInQueue, work, route, state));
            return taskInQueue;
        }

        /// <summary>
        /// Stops the task where it is; its workers are free again where they stand. A task that is
        /// not running, or null (an idle worker's task), is ignored.
        /// </summary>
        public void CancelTask(TaskInQueue taskInQueue)
        {
            if (taskInQueue == null || !_tasks.TryGetValue(taskInQueue, out var coroutine))
            {
                return;
            }

            StopCoroutine(coroutine);
            taskInQueue.Workers.ForEach(worker => worker.GetComponent<RunnerComponent>().Stop());
            taskInQueue.Target.GetComponent<WorkComponent>().Release();
            Free(taskInQueue);
        }

        private IEnumerator Carry(TaskInQueue taskInQueue, WorkComponent work, List<NavGraphPoint> route, string state)
        {
            yield return Run(taskInQueue, route, "RunToWork");
            SetWorkersState(taskInQueue, "Work");
            for (var worked = 0f; worked < work.WorkTime; worked += Time.deltaTime * WorkSpeed(taskInQueue))
            {
                yield return null;
            }

            work.Release();
            taskInQueue.Target.CurrentStateName = state;
            EventManager.Instance.DispatchEvent(new TaskInQueueEvent(TaskManagerEventType.Completed, taskInQueue));

            var backpack = work.GetResourcesForWorker(state).ToList();
            taskInQueue.Workers.FirstOrDefault()?.GetComponent<RunnerComponent>().AttachBackpack(backpack);
            route.Reverse();
            yield return Run(taskInQueue, route, "RunToBase");

            backpack.ForEach(Level.Level.Instance.ModifyResourceCount);
            SetWorkersState(taskInQueue, "Idle");
            Free(taskInQueue);
        }

        private static IEnumerator Run(TaskInQueue taskInQueue, List<NavGraphPoint> route, string state)
        {
            var runners = taskInQueue.Workers.Select(worker => worker.GetComponent<RunnerComponent>()).ToList();
            runners.ForEach(runner => runner.Run(route, state));
            while (runners.Any(runner => runner.Running))
            {
                yield return null;
            }
        }

        /// <summary>
        /// The fastest of the task's workers sets the pace.
        /// </summary>
        private static float WorkSpeed(TaskInQueue taskInQueue)
        {
            return taskInQueue.Workers.Select(worker => worker.WorkSpeed).DefaultIfEmpty(1f).Max();
        }

        private static void SetWorkersState(TaskInQueue taskInQueue, string state)
        {
            foreach (var levelObject in taskInQueue.Workers.Select(worker => worker.GetComponent<LevelObject.LevelObject>()))
            {
                if (levelObject != null)
                {
                    levelObject.CurrentStateName = state;
                }
            }
        }

        private void Free(TaskInQueue taskInQueue)
        {
            _tasks.Remove(taskInQueue);
            foreach (var worker in taskInQueue.Workers)
            {
                worker.CurrentTask = null;
                Level.Level.Instance.ModifyResourceCount(new ResourceValue {Resource = worker.Resource, Count = 1f});
            }
        }
    }
}
