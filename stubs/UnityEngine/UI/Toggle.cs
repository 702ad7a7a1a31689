// Stand-in for the Unity engine: Toggle, an on/off control that may belong to a ToggleGroup.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField] private bool _isOn;
        [SerializeField] private ToggleGroup _group;

        public ToggleGroup group
        {
            get { return _group; }
            set
            {
                _group = value;
                if (_group != null && _isOn && InGroup)
                {
                    _group.NotifyToggleOn(this, true);
                }
            }
        }

        public bool isOn
        {
            get { return _isOn; }
            set { Set(value, true); }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            Set(value, false);
        }

        private bool InGroup
        {
            get { return _group != null && gameObject.activeInHierarchy; }
        }

        /// <summary>
        /// In a group, the last toggle on cannot be turned off;
        /// turning one on turns the group's other active toggles off.
        /// </summary>
        private void Set(bool value, bool sendCallback)
        {
            if (_isOn == value)
            {
                return;
            }
            if (!value && InGroup && !_group.AnyOtherOn(this))
            {
                return;
            }
            _isOn = value;
            if (value && InGroup)
            {
                _group.NotifyToggleOn(this, sendCallback);
            }
            if (sendCallback)
            {
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }
}
