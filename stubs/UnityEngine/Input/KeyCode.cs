// Stand-in for the Unity engine: KeyCode, the keys Input can report.
namespace UnityEngine
{
    public enum KeyCode
    {
        H = 104,
        F2 = 283,
        F5 = 286,
        F6 = 287
    }
}
