using Belmera.Common.Localization;
using Belmera.Game.Level;
using UnityEngine;

namespace Level
{
    /// <summary>
    /// A win condition or bonus trigger shown in the briefing with its localized description.
    /// </summary>
    [CreateAssetMenu(menuName = "Level/LevelGoal")]
    public class LevelGoal : LevelCondition
    {
        [SerializeField, LocalizationKey] private string _goalDescription;

        public string GoalDescription => _goalDescription;
    }
}
