// Stand-in for the Unity engine: Scrollbar, a Selectable with a value from 0 to 1.
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
    }
}
