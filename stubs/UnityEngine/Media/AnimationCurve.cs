// Stand-in for the Unity engine: AnimationCurve, keys joined by straight lines.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        [SerializeField] private float _time;
        [SerializeField] private float _value;

        public float time { get => _time; set => _time = value; }
        public float value { get => _value; set => _value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        /// <summary>
        /// Evaluate expects these keys in ascending time order, and this stub never sorts them;
        /// Unity keeps a curve's keys ordered by time.
        /// </summary>
        [SerializeField] private Keyframe[] _keys = new Keyframe[0];

        public AnimationCurve()
        {
        }

        /// <summary>Linear between keys; before the first or after the last key, that key's value.</summary>
        public float Evaluate(float time)
        {
            if (_keys.Length == 0)
            {
                return 0f;
            }
            if (time <= _keys[0].time)
            {
                return _keys[0].value;
            }
            for (int i = 1; i < _keys.Length; i++)
            {
                if (time <= _keys[i].time)
                {
                    Keyframe a = _keys[i - 1];
                    Keyframe b = _keys[i];
                    float span = b.time - a.time;
                    return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
                }
            }
            return _keys[_keys.Length - 1].value;
        }
    }
}
