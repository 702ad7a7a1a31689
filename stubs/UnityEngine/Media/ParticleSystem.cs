// Stand-in for the Unity engine: ParticleSystem, which plays nothing here.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }
}
