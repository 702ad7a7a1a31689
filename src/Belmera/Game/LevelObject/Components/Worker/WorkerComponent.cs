using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Worker
{
    /// <summary>
    /// Counts as one worker of its kind in the level, taken while it carries out a task.
    /// </summary>
    public class WorkerComponent : MonoBehaviour
    {
        [SerializeField] private WorkerResource _resource;

        public WorkerResource Resource => _resource;
        public TaskInQueue CurrentTask { get; set; }

        /// <summary>
        /// How fast it works: a worker speed bonus sets it while attached.
        /// </summary>
        public float WorkSpeed { get; set; } = 1f;

        private void Start()
        {
            Level.Level.Instance.ModifyResourceCount(new ResourceValue {Resource = _resource, Count = 1f});
        }
    }
}
