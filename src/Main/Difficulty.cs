/*
 * Difficulty window with one toggle each for Easy, Normal and Hard. Show loads the active
 * profile's GameMode into the toggles and refreshes a localized description. UpdateDescription and
 * Apply both read the toggles in the order easy, normal, hard and act on the first one that is on.
 * Apply stores that mode in the profile, tells the LevelTimer that the difficulty changed, then
 * closes the window.
 */
using Level;
using Belmera.Common.Localization;
using Profile;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace Main
{
    public class Difficulty : Window
    {
        [SerializeField]
        private Toggle _easyTogggle;

        [SerializeField]
        private Toggle _normalTogggle;

        [SerializeField]
        private Toggle _hardTogggle;

        [SerializeField]
        private TextMeshProUGUI _descriptionText;

        [SerializeField][LocalizationKey]
        private string _easyDescriptionKey;

        [SerializeField][LocalizationKey]
        private string _normalDescriptionKey;

        [SerializeField][LocalizationKey]
        private string _hardDescriptionKey;

        public override void Show()
        {
            base.Show();
            // The toggles are read from the profile on every show, so a mode changed elsewhere is
            // reflected when the window opens.
            UpdateToggles();
        }
        
        public void UpdateDescription()
        {
            // With no toggle on, the description is cleared to an empty string.
            var text = string.Empty;
            if (_easyTogggle.isOn)
            {
                text = LocalizationManager.GetStringInEditor(_easyDescriptionKey);
            }
            else if (_normalTogggle.isOn)
            {
                text = LocalizationManager.GetStringInEditor(_normalDescriptionKey);
            }
            else if (_hardTogggle.isOn)
            {
                text = LocalizationManager.GetStringInEditor(_hardDescriptionKey);
            }
            _descriptionText.SetText(text);
        }

        private void UpdateToggles()
        {
            var profile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>();
            // If GameMode matches none of the three constants, every toggle ends off and the
            // description is left empty.
            _easyTogggle.isOn = profile.GameMode == GameMode.Easy;
            _normalTogggle.isOn = profile.GameMode == GameMode.Normal;
            _hardTogggle.isOn = profile.GameMode == GameMode.Hard;

            UpdateDescription();
        }

        public void Apply()
        {
            // When no toggle is on, GameMode stays unchanged, but the timer is still notified and
            // the window still closes.
            if (_easyTogggle.isOn)
            {
                SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GameMode = GameMode.Easy;
            }
            else if (_normalTogggle.isOn)
            {
                SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GameMode = GameMode.Normal;
            }
            else if (_hardTogggle.isOn)
            {
                SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GameMode = GameMode.Hard;
            }
            
            SceneSingleton<LevelTimer>.Instance.OnDifficultyChange();
            Close();
        }
    }
}
