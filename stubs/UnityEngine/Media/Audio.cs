// Stand-in for the Unity engine: audio clips, sources and the listener (state only, no sound).
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float _length;

        private AudioClip()
        {
        }

        public float length
        {
            get { return _length; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // A frequency of zero or less gives a clip of length 0 here, while Unity throws an
            // ArgumentException.
            return new AudioClip { name = name, _length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public class AudioBehaviour : Behaviour
    {
    }

    public sealed class AudioListener : AudioBehaviour
    {
        private static float s_volume = 1f;

        public static float volume
        {
            get { return s_volume; }
            set { s_volume = Mathf.Clamp01(value); }
        }

        internal static void ResetState()
        {
            s_volume = 1f;
        }
    }

    public sealed class AudioSource : AudioBehaviour
    {
        [SerializeField] private AudioClip _clip;
        [SerializeField] private float _volume = 1f;
        [SerializeField] private float _pitch = 1f;
        [SerializeField] private bool _loop;
        [SerializeField] private bool _mute;
        [NonSerialized] private bool _playing;
        [NonSerialized] private double _startedAt;

        public AudioClip clip { get => _clip; set => _clip = value; }
        public float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }
        public bool loop { get => _loop; set => _loop = value; }
        public bool mute { get => _mute; set => _mute = value; }

        /// <summary>Playing until stopped, or until the clip's length has passed in real time unless looping.</summary>
        public bool isPlaying
        {
            get
            {
                if (!_playing || _clip == null || !isActiveAndEnabled)
                {
                    return false;
                }
                double duration = _clip.length / Math.Max(0.01, Math.Abs(_pitch));
                return _loop || _clip.length <= 0f || Time.s_unscaledTime - _startedAt < duration;
            }
        }

        public void Play()
        {
            // A missing clip or an inactive source makes Play return silently here, whereas Unity
            // logs a warning when playing a disabled source.
            if (_clip == null || !isActiveAndEnabled)
            {
                return;
            }
            _playing = true;
            _startedAt = Time.s_unscaledTime;
        }

        public void Stop()
        {
            _playing = false;
        }
    }
}
