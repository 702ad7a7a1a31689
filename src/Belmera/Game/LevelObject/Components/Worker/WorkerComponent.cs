using Belmera.Game.TaskManagement;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Worker
{
    public class WorkerComponent : MonoBehaviour
    {
        public TaskInQueue CurrentTask { get; private set; }
    }
}
