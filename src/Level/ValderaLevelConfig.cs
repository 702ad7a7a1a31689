/*
 * Asset with the per-level settings: localized prefix key and number text, star time thresholds,
 * goal lists, restricted bonuses, dialogs, tutorials, start and end triggers, and a bonus flag. It
 * fulfils the base LevelConfig contract, reporting resources as unlimited, no lose conditions and
 * a fixed set of resource names for cheats.
 */
using System.Collections.Generic;
using Level.Dialogs;
using Level.Tutorial;
using Belmera.Common.Localization;
using Belmera.Common.Triggers;
using Belmera.Game.Bonuses;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using UnityEngine;

namespace Level
{
    [CreateAssetMenu(menuName = "EmergencyCrew/LevelConfig")]
    public class ValderaLevelConfig : LevelConfig
    {
        [SerializeField, LocalizationKey] private string _levelPrefixKey = default;
        [SerializeField] private string _levelNum = default;
        /// <summary>
        /// LevelTimer divides by the one-star time, so it must be nonzero, and its star positions
        /// assume three-star ≤ two-star ≤ one-star time.
        /// </summary>
        [SerializeField] private float _threeStarsTime = default;
        [SerializeField] private float _twoStarsTime = default;
        [SerializeField] private float _oneStarTime = default;
        [SerializeField] private List<LevelGoal> _winConditions = default;
        [SerializeField] private List<LevelGoal> _bonusTaskTrigger = default;
        [SerializeField] private Bonus[] _restrictedBonuses = default;
        [SerializeField] private List<Dialog> _dialogs = default;
        [SerializeField] private List<Tutorial.Tutorial> _tutorials = default;
        [SerializeField] private BaseTrigger _levelStartTrigger = default;
        [SerializeField] private BaseTrigger _levelEndTrigger = default;
        [SerializeField] private bool _isBonus = default;

        /// <summary>
        /// Resource names offered by the cheat tools, which ValderaLevel enables in the editor.
        /// </summary>
        private readonly string[] _debugCheatResourcesNames =
        {
            "Debris", "Dog Food", "Fuel", "Girders", "Food", "Gold", "MRE", "Wood",
        };

        public override bool ResourcesAreLimited => false;

        public override IEnumerable<string> CheatResourcesNames => _debugCheatResourcesNames;
        public override IEnumerable<LevelCondition> WinConditions => _winConditions;
        /// <summary>
        /// A new empty list on each access: this config defines no lose conditions.
        /// </summary>
        public override IEnumerable<LevelCondition> LoseConditions => new List<LevelCondition>();
        public override IEnumerable<LevelCondition> Dialogs => _dialogs;
        public override IEnumerable<LevelCondition> Tutorials => _tutorials;
        public override IEnumerable<LevelCondition> BonusTriggers => _bonusTaskTrigger;
        
        /// <summary>
        /// Derived as 90% of the three-star time, e.g. 60 gives 54; LevelTimer uses it as the only
        /// threshold in Hard mode.
        /// </summary>
        public float FourStarsTime => _threeStarsTime  * 0.9f;

        public float ThreeStarsTime => _threeStarsTime;
        public float TwoStarsTime => _twoStarsTime;
        public float OneStarTime => _oneStarTime;
        public string LevelPrefixKey => _levelPrefixKey;
        public string LevelNum => _levelNum;
        public Bonus[] RestrictedBonuses => _restrictedBonuses;
        public BaseTrigger LevelStartTrigger => _levelStartTrigger;
        public BaseTrigger LevelEndTrigger => _levelEndTrigger;
        public bool IsBonus => _isBonus;
    }
}
