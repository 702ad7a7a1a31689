// Stand-in for the Unity engine: Slider, a value clamped to its range that reports changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float _minValue;
        [SerializeField] private float _maxValue = 1f;
        [SerializeField] private float _value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float value
        {
            get { return _value; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            float clamped = Mathf.Clamp(input, Math.Min(_minValue, _maxValue), Math.Max(_minValue, _maxValue));
            if (_value == clamped)
            {
                return;
            }
            _value = clamped;
            onValueChanged.Invoke(clamped);
        }
    }
}
