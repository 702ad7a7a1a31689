// Stand-in for the Unity engine: Sprite, a rectangle of a texture with a pivot and a scale.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        private Texture2D _texture;
        private Rect _rect;
        private Vector2 _pivot;
        private float _pixelsPerUnit = 100f;

        private Sprite()
        {
        }

        /// <summary>The pivot is given relative to the rect (0..1); the pivot property reads it in pixels.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite
            {
                _texture = texture,
                _rect = rect,
                _pivot = Vector2.Scale(pivot, rect.size),
                _pixelsPerUnit = pixelsPerUnit > 0f ? pixelsPerUnit : 100f,
                name = texture != null ? texture.name : ""
            };
        }

        public Texture2D texture
        {
            get { return _texture; }
        }

        public Rect rect
        {
            get { return _rect; }
        }

        public float pixelsPerUnit
        {
            get { return _pixelsPerUnit; }
        }

        /// <summary>In world units, relative to the pivot.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 size = _rect.size / _pixelsPerUnit;
                Vector2 center = (_rect.size * 0.5f - _pivot) / _pixelsPerUnit;
                return new Bounds(center, size);
            }
        }
    }
}
