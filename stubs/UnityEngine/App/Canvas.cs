// Stand-in for the Unity engine: Canvas, the root of UI objects (screen space maps to pixels).
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}
