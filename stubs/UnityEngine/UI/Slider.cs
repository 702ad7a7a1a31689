// Stand-in for the Unity engine: Slider, a value clamped to 0..max that reports changes.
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
            // The minimum is fixed at 0; Unity's Slider also has minValue and wholeNumbers
            // rounding.
            float clamped = Mathf.Clamp(input, 0f, _maxValue);
            if (_value == clamped)
            {
                return;
            }
            _value = clamped;
            onValueChanged.Invoke(clamped);
        }
    }
}
