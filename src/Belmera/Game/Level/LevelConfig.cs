/*
 * A settings asset for one level. Subclasses supply whether resources are limited, the cheat
 * resource names, and the condition lists for winning, losing, dialogs, tutorials and bonus
 * triggers; the restricted task list is a serialized field kept here.
 */
using System.Collections.Generic;
using Belmera.Game.TaskManagement;
using UnityEngine;

namespace Belmera.Game.Level
{
    public abstract class LevelConfig : ScriptableObject
    {
        /// <summary>
        /// Highlight removes these from a state's tasks with Except, so a restricted task never
        /// makes an object glow.
        /// </summary>
        [SerializeField] private List<Task> _restrictedTasks = new List<Task>();

        public abstract bool ResourcesAreLimited { get; }
        public abstract IEnumerable<string> CheatResourcesNames { get; }
        public abstract IEnumerable<LevelCondition> WinConditions { get; }
        public abstract IEnumerable<LevelCondition> LoseConditions { get; }
        public abstract IEnumerable<LevelCondition> Dialogs { get; }
        public abstract IEnumerable<LevelCondition> Tutorials { get; }
        public abstract IEnumerable<LevelCondition> BonusTriggers { get; }

        /// <summary>
        /// Tasks the player may not give on this level.
        /// </summary>
        public IEnumerable<Task> RestrictedTasks => _restrictedTasks;
    }
}
