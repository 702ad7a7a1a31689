using UnityEngine;

namespace Belmera.Common.Audio
{
    /// <summary>
    /// A sound asset: its clip, its own volume and whether it repeats until stopped.
    /// </summary>
    [CreateAssetMenu(menuName = "Audio/AudioData")]
    public class AudioData : ScriptableObject
    {
        [SerializeField] private AudioClip _clip;
        [SerializeField] private float _volume = 1f;
        [SerializeField] private bool _loop;

        public AudioClip Clip => _clip;
        public float Volume => _volume;
        public bool Loop => _loop;
    }
}
