using System.Collections.Generic;
using Belmera.Game.LevelObject.Components.Worker;

namespace Belmera.Game.TaskManagement
{
    /// <summary>
    /// A task given on a level object, with the workers carrying it out.
    /// </summary>
    public class TaskInQueue
    {
        public TaskInQueue(Task task, LevelObject.LevelObject target)
        {
            Task = task;
            Target = target;
        }

        public Task Task { get; }
        public LevelObject.LevelObject Target { get; }
        public List<WorkerComponent> Workers { get; } = new List<WorkerComponent>();
    }
}
