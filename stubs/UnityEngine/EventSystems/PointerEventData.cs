// Stand-in for the Unity engine: the data passed with pointer events.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }
}
