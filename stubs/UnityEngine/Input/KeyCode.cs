// Stand-in for the Unity engine: KeyCode, the keys Input can report.
namespace UnityEngine
{
    public enum KeyCode
    {
        H,
        F2,
        F5,
        F6
    }
}
