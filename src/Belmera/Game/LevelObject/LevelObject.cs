using System.Collections.Generic;
using Belmera.Common.Events;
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
    }
}
