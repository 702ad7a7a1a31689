using Belmera.Utils.Singleton;

namespace Belmera.Game.TaskManagement
{
    public class TaskManager : SceneSingleton<TaskManager>
    {
        public void CancelTask(TaskInQueue taskInQueue)
        {
        }
    }
}
