// Stand-in for the Unity engine: ParticleSystem, playing or not (no particles).
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [NonSerialized] private bool _playing;

        public void Play()
        {
            _playing = true;
        }
    }
}
