/*
 * Makes a button interactable only once the active profile's total stars reach a set threshold,
 * and rechecks this on each enable and on each LevelUnlockEvent while the object is enabled.
 */
using Profile;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Map
{
    public class StarsCheck : MonoBehaviour
    {
        [SerializeField]
        private int _starsToActivate;

        private Button _button;
        
        private void Awake() => ValderaPlayerProfile.Initialize();

        public bool IsActive()
        {
            return _button.interactable;
        }

        private void OnEnable()
        {
            _button = GetComponent<Button>();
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
            // TotalStarsCount sums every level result and does not subtract consumed stars. With a
            // threshold of 10, results of 3, 2 and 3 give 8 and the button stays locked; a
            // threshold of 0 always unlocks it.
            _button.interactable = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().TotalStarsCount >= _starsToActivate;
        }
    }
}
