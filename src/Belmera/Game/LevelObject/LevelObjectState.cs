using System;
using System.Collections.Generic;
using Belmera.Game.TaskManagement;
using UnityEngine;

namespace Belmera.Game.LevelObject
{
    /// <summary>
    /// A state of a level object: the tasks it offers and, at the same index, the state each task
    /// leads to.
    /// </summary>
    [Serializable]
    public class LevelObjectState
    {
        [SerializeField] private string _name;
        [SerializeField] private List<Task> _tasks = new List<Task>();
        [SerializeField] private List<string> _statesAfterTasks = new List<string>();

        public string Name => _name;
        public List<Task> Tasks => _tasks;

        public string GetStateAfterTask(Task task)
        {
            var index = _tasks.IndexOf(task);
            return index >= 0 && index < _statesAfterTasks.Count ? _statesAfterTasks[index] : null;
        }
    }
}
