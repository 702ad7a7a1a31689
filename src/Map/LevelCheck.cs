/*
 * Keeps a button's interactable state in line with whether a named level is complete, optionally
 * inverted and optionally hiding the whole object. The listener is added in Awake and removed only
 * in OnDestroy, so it keeps running while the object is disabled. A button hidden by this check
 * can therefore be shown again by a later unlock event.
 */
using Profile;
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Map
{
    public class LevelCheck : MonoBehaviour
    {
        [SerializeField]
        private string _activeAfterLevel;

        [SerializeField]
        private bool _hide;

        [SerializeField]
        private bool _invert;

        private Button _button;

        public bool Active
        {
            get
            {
                return _button.interactable;
            }
        }

        protected string ActiveAfterLevel
        {
            get
            {
                return _activeAfterLevel;
            }
        }

        protected Button Button
        {
            get
            {
                return _button;
            }
        }

        private void Awake()
        {
            // Makes sure the profile and its path are set up before the listener or OnEnable reads
            // the profile.
            ValderaPlayerProfile.Initialize();
            SceneSingleton<EventManager>.Instance.AddEventListener<LevelUnlockEvent>(OnLevelUnlock);
        }

        public bool IsActive()
        {
            if (_button)
            {
                return _button.interactable;
            }

            Debug.LogError("Button is null");
            return false;
        }

        private void OnEnable()
        {
            // The button is looked up again on each enable, before OnLevelUnlock uses it.
            _button = GetComponent<Button>();
            OnLevelUnlock();
        }

        private void OnDestroy()
        {
            SceneSingleton<EventManager>.Instance
                ?.RemoveEventListener<LevelUnlockEvent>(OnLevelUnlock);
        }

        protected virtual void OnLevelUnlock(LevelUnlockEvent levelUnlockEvent = null)
        {
            // An unknown level name gets a new incomplete result, so the button starts locked
            // unless _invert is set.
            _button.interactable = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GetLevelResult(_activeAfterLevel).Complete;
            
            if (_invert)
            {
                _button.interactable = !_button.interactable;
            }
            if (_hide)
            {
                gameObject.SetActive(_button.interactable);
            }
        }
    }
}
