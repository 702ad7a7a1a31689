/*
 * An event targeting a queued task; its enum, named TaskManagerEventType, has the single subtype
 * Completed.
 */
using Belmera.Common.Events;

namespace Belmera.Game.TaskManagement
{
    public enum TaskManagerEventType
    {
        Completed
    }

    public class TaskInQueueEvent : BaseEvent<TaskManagerEventType, TaskInQueue>
    {
        public TaskInQueueEvent(TaskManagerEventType subtype, TaskInQueue taskInQueue)
        {
            EventSubtype = subtype;
            Target = taskInQueue;
        }
    }
}
