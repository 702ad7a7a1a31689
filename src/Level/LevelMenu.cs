/*
 * Pause menu for a level: opening it pauses the level, mutes the timer's warning sound and sets
 * global audio volume to zero, and closing it reverses all three. It opens itself when the
 * application loses focus outside the editor, unless the level is already paused. Each navigation
 * action (restart, next level, map, main menu) sets the volume back to 1 and keeps the level
 * paused before asking the scene switcher for a scene, so the next scene does not start silent.
 * NextLevel also marks the current scene's result in the active profile as complete.
 */
using DG.Tweening;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Belmera.Utils.Singleton;
using Profile;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Level
{
    public class LevelMenu : Window
    {
        [SerializeField] private Window _optionsWindow = default;

        private void OnApplicationFocus(bool hasFocus)
        {
            if (!SceneSingleton<Belmera.Game.Level.Level>.Instance.Paused && !hasFocus && !Application.isEditor)
            {
                Show();
            }

            // Runs on every focus change, gained or lost, and jumps all running tweens to their
            // end, firing their completion callbacks.
            DOTween.CompleteAll(true);
        }
        
        public override void Show()
        {
            base.Show();
            SceneSingleton<LevelTimer>.Instance.Mute();
            SceneSingleton<Belmera.Game.Level.Level>.Instance.Paused = true;
            // AudioListener.volume is global, so this silences every source in the scene, not just
            // the timer.
            AudioListener.volume = 0;
        }

        public override void Close()
        {
            base.Close();
            SceneSingleton<LevelTimer>.Instance.UnMute();
            SceneSingleton<Belmera.Game.Level.Level>.Instance.Paused = false;
            AudioListener.volume = 1;
        }

        public void Options()
        {
            _optionsWindow.Show();
        } 
        
        public void Restart()
        {
            AudioListener.volume = 1;
            // The level stays paused while the scene switch is in progress, so no gameplay time
            // passes during the transition.
            SceneSingleton<Belmera.Game.Level.Level>.Instance.Paused = true;

            var sceneSwitcher = SceneSingleton<SceneSwitcher>.Instance;
            sceneSwitcher.SwitchScene(SceneManager.GetActiveScene().name);
        }

        public void NextLevel()
        {
            // The result is looked up by the active scene's name, the same key ValderaLevel uses
            // when it stores stars.
            var levelResult = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GetLevelResult(SceneManager.GetActiveScene().name);
            levelResult.Complete = true;
            AudioListener.volume = 1;
            SceneSingleton<Belmera.Game.Level.Level>.Instance.Paused = true;

            var sceneSwitcher = SceneSingleton<SceneSwitcher>.Instance;
            sceneSwitcher.SwitchScene("Map");
        }

        public void ToMap()
        {
            AudioListener.volume = 1;
            SceneSingleton<Belmera.Game.Level.Level>.Instance.Paused = true;

            var sceneSwitcher = SceneSingleton<SceneSwitcher>.Instance;
            sceneSwitcher.SwitchScene("Map");
        }

        public void ToMainMenu()
        {
            AudioListener.volume = 1;
            SceneSingleton<Belmera.Game.Level.Level>.Instance.Paused = true;

            var sceneSwitcher = SceneSingleton<SceneSwitcher>.Instance;
            sceneSwitcher.SwitchScene("Main");
        }
    }
}
