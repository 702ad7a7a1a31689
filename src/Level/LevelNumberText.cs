/*
 * Fills two labels once at start: the localized string for the level config's prefix key and the
 * config's raw level-number text; both casts require the level's config to be a
 * ValderaLevelConfig.
 */
using Belmera.Common.Localization;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;

namespace Level
{
    public class LevelNumberText : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _prefix;
        [SerializeField] private TextMeshProUGUI _number;

        private void Start()
        {
            _prefix.text = SceneSingleton<LocalizationManager>.Instance.GetString(
                ((ValderaLevelConfig) SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig).LevelPrefixKey);
            _number.text = ((ValderaLevelConfig) SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig).LevelNum;
        }
    }
}
