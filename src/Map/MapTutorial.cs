/*
 * Opens the map tutorial window once per profile, the first time the object is enabled or an
 * unlock arrives after "level_45" is complete. The check runs on each enable and on each
 * LevelUnlockEvent while the object is enabled. The profile key "map_tutorial_shown" records that
 * the tutorial was shown.
 */
using Profile;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Map
{
    public class MapTutorial : MonoBehaviour
    {
        [SerializeField]
        private GameObject _tutorialWindow;

        public void Close()
        {
            _tutorialWindow.SetActive(false);
        }
        
        private void Awake() => ValderaPlayerProfile.Initialize();

        private void OnEnable()
        {
            OnLevelUnlock();
            SceneSingleton<EventManager>.Instance.AddEventListener<LevelUnlockEvent>(OnLevelUnlock);
        }

        private void OnDisable()
        {
            SceneSingleton<EventManager>.Instance
                ?.RemoveEventListener<LevelUnlockEvent>(OnLevelUnlock);
        }

        protected virtual void OnLevelUnlock(LevelUnlockEvent levelUnlockEvent = null)
        {
            ShowTutorial();
        }

        private void ShowTutorial()
        {
            if (!SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GetLevelResult("level_45").Complete)
            {
                return;
            }

            // Any stored value above zero means it was already shown. The key is written before
            // the window opens, so Close never needs to save it.
            if (SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GetPersistentResourceCount("map_tutorial_shown") > float.Epsilon)
            {
                return;
            }
            
            SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().SavePersistentResourceCount("map_tutorial_shown", 1);
            _tutorialWindow.SetActive(true);
        }
    }
}
