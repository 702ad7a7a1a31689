// Stand-in for the Unity engine: Rigidbody2D, a marker for physics bodies (no simulation).
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
    }
}
