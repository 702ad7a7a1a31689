// Stand-in for the Unity engine: ScrollRect, keeping a normalized scroll position.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private Vector2 _normalizedPosition;

        /// <summary>Each axis clamped to 0..1; (0, 0) is the bottom-left end of the content.</summary>
        public Vector2 normalizedPosition
        {
            get { return _normalizedPosition; }
            set { _normalizedPosition = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y)); }
        }

        public float verticalNormalizedPosition
        {
            get { return _normalizedPosition.y; }
            set { normalizedPosition = new Vector2(_normalizedPosition.x, value); }
        }

        public float scrollSensitivity { get; set; } = 1f;
    }
}
