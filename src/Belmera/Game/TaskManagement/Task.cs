/*
 * A task asset with a description and a serialized cost list. GetCurrentCosts returns that list
 * whatever level object is passed. IsTaskAvailable holds when every cost is covered by the level's
 * current resources, so a task with no costs is always available.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Belmera.Game.TaskManagement
{
    /// <summary>
    /// Work a player can order on a level object, with its costs.
    /// </summary>
    [CreateAssetMenu(menuName = "Tasks/Task")]
    public class Task : ScriptableObject
    {
        [SerializeField] private string _taskDescription;
        [SerializeField] private List<TaskCost> _costs = new List<TaskCost>();

        public string TaskDescription => _taskDescription;

        public IEnumerable<TaskCost> GetCurrentCosts(LevelObject.LevelObject levelObject)
        {
            return _costs;
        }

        public bool IsTaskAvailable(LevelObject.LevelObject levelObject)
        {
            return GetCurrentCosts(levelObject).All(cost => cost.IsAvailable());
        }
    }
}
