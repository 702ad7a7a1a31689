// Stand-in for the Unity engine: RectTransform, a Transform with a size and pivot for UI objects.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        /// <summary>In this stand-in anchors sit on the pivot, so the anchored position is the local x and y.</summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        public void ForceUpdateRectTransforms()
        {
        }

        /// <summary>Puts a RectTransform in the place of the GameObject's plain Transform, keeping parent and children.</summary>
        internal static RectTransform Replace(GameObject go)
        {
            if (go.transform is RectTransform existing)
            {
                return existing;
            }
            Transform old = go.transform;
            RectTransform rt = new RectTransform();
            rt._gameObject = go;
            rt._localPosition = old._localPosition;
            rt._localRotation = old._localRotation;
            rt._localScale = old._localScale;
            rt._parent = old._parent;
            if (old._parent != null)
            {
                int index = old._parent._children.IndexOf(old);
                old._parent._children[index] = rt;
            }
            rt._children = old._children;
            foreach (Transform child in rt._children)
            {
                child._parent = rt;
            }
            go._components[0] = rt;
            old._destroyed = true;
            return rt;
        }
    }
}
