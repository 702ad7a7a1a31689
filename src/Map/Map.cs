/*
 * Drives the level-selection map. Start adds a click handler to every level button and preselects
 * the last unlocked non-bonus button in list order. Clicking an unlocked button selects it and
 * moves the highlight there; clicking the same button again within 0.2 seconds loads its scene.
 * With cheats on, an on-screen button completes the next unfinished level.
 */
using System;
using System.Collections.Generic;
using Belmera.Common.SceneManagement;
using Belmera.Common;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using Profile;
using UnityEngine;
using UnityEngine.UI;

namespace Map
{
    
    public class Map : MonoBehaviour
    {
        [SerializeField]
        private List<LevelButton> _levelButtons;

        [SerializeField]
        private Image _selectedLevelImage;

        private float _lastClickTime;

        private string _selectedLevel;

        public void PlayLevel()
        {
            SceneSingleton<SceneSwitcher>.Instance.SwitchScene(_selectedLevel);
        }

        private void Awake() => ValderaPlayerProfile.Initialize();

        private void Start()
        {
            // Re-activates the profile that is already active, looked up by its player name.
            SceneSingleton<ProfileManager>.Instance.SetActiveProfile<ValderaPlayerProfile>(
                SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().PlayerName);
            
            // Falls back to the first button; if that one is locked, OnLevelSelected ignores it
            // and nothing is selected.
            var lastActiveLevel = _levelButtons[0];
            foreach (var levelButton in _levelButtons)
            {
                var button = levelButton.GetComponent<Button>();
                button.onClick.AddListener(() => OnLevelSelected(levelButton));
                if (levelButton.IsActive())
                {
                    // Buttons whose object name contains "Bonus" never become the default
                    // selection.
                    if (!levelButton.name.Contains("Bonus"))
                    {
                        lastActiveLevel = levelButton;
                    }
                }
            }
            OnLevelSelected(lastActiveLevel);
        }

        private void OnLevelSelected(LevelButton levelButton)
        {
            if (!levelButton.Active)
            {
                return;
            }
            // Double-click test: a click at t=5.0 selects the level, a second click at 5.15 plays
            // it, while a second click at 5.3 only selects it again and restarts the timer.
            if (levelButton.LevelScene == _selectedLevel && Mathf.Abs(_lastClickTime - Time.time) < 0.2f)
            {
                PlayLevel();
            }
            else
            {
                _lastClickTime = Time.time;
                _selectedLevelImage.transform.position = levelButton.transform.position;
                _selectedLevel = levelButton.LevelScene;
            }
        }

        private void OnGUI()
        {
            if (!Cheats.Enabled) return;
            if (GUILayout.Button("Unlock next level"))
            {
                // Each press completes only the first unfinished level in list order, gives it
                // three stars and dispatches one Unlocked event so that listeners refresh.
                foreach (LevelButton btn in _levelButtons)
                {
                    if (!SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GetLevelResult(btn.LevelScene).Complete)
                    {
                        SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GetLevelResult(btn.LevelScene).Complete = true;
                        SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GetLevelResult(btn.LevelScene).StarsCount = 3;
                        SceneSingleton<EventManager>.Instance.DispatchEvent(new LevelUnlockEvent(LevelUnlockEventType.Unlocked));
                        return;
                    }
                }
            }
        }
    }
}
