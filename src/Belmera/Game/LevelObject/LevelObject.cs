using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Game.TaskManagement;
using UnityEngine;

namespace Belmera.Game.LevelObject
{
    /// <summary>
    /// An object of the level with named states; each state offers tasks and names the state each
    /// task leads to.
    /// </summary>
    public class LevelObject : MonoBehaviour
    {
        [SerializeField] private List<LevelObjectState> _states = new List<LevelObjectState>();
        [SerializeField] private string _currentStateName;

        public LevelObjectState CurrentState => _states.Find(state => state.Name == _currentStateName);

        /// <summary>
        /// Setting it raises LevelObjectEvent LevelObjectCurrentStateChanged before returning.
        /// </summary>
        public string CurrentStateName
        {
            get { return _currentStateName; }
            set
            {
                _currentStateName = value;
                EventManager.Instance.DispatchEvent(
                    new LevelObjectEvent(LevelObjectEventType.LevelObjectCurrentStateChanged, this));
            }
        }

        /// <summary>
        /// The state the task leads to from the given state, or from the current one when it is
        /// null.
        /// </summary>
        public string GetStateNameAfterTask(LevelObjectState state, Task task)
        {
            return (state ?? CurrentState)?.GetStateAfterTask(task);
        }

        /// <summary>
        /// Once the level has started, one task the level does not restrict is given at once;
        /// several open the context menu.
        /// </summary>
        private void OnMouseDown()
        {
            EventManager.Instance.DispatchEvent(new LevelMouseEvent(LevelMouseEventType.CLICK_DOWN, this));
            var level = Level.Level.Instance;
            if (!level.Started || CurrentState == null)
            {
                return;
            }

            var tasks = CurrentState.Tasks.Except(level.LevelConfig.RestrictedTasks).ToList();
            if (tasks.Count == 1)
            {
                TaskManager.Instance.AddTask(this, tasks[0]);
            }
            else if (tasks.Count > 1)
            {
                FindObjectOfType<global::Level.ContextMenu.ContextMenu>().Show(this, tasks);
            }
        }

        private void OnMouseUp()
        {
            EventManager.Instance.DispatchEvent(new LevelMouseEvent(LevelMouseEventType.CLICK_UP, this));
        }

        private void OnMouseExit()
        {
            EventManager.Instance.DispatchEvent(new LevelMouseEvent(LevelMouseEventType.MOUSE_EXIT, this));
        }
    }
}
