// Stand-in for the Unity engine: Rect, an axis-aligned rectangle from a corner and a size.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Rect : IEquatable<Rect>
    {
        private float _x;
        private float _y;
        private float _width;
        private float _height;

        public Rect(float x, float y, float width, float height)
        {
            _x = x;
            _y = y;
            _width = width;
            _height = height;
        }

        public float width { get => _width; set => _width = value; }
        public float height { get => _height; set => _height = value; }

        /// <summary>
        /// xMin and yMin take the smaller edge and xMax and yMax the larger, so a negative width or
        /// height is folded here, whereas Unity gives xMin as x and xMax as x plus width even when
        /// width is negative.
        /// </summary>
        public float xMin => Math.Min(_x, _x + _width);
        public float yMin => Math.Min(_y, _y + _height);
        public float xMax => Math.Max(_x, _x + _width);
        public float yMax => Math.Max(_y, _y + _height);

        public Vector2 size
        {
            get => new Vector2(_width, _height);
            set
            {
                _width = value.x;
                _height = value.y;
            }
        }

        public Vector2 min => new Vector2(xMin, yMin);
        public Vector2 max => new Vector2(xMax, yMax);

        public bool Equals(Rect other) => _x.Equals(other._x) && _y.Equals(other._y) && _width.Equals(other._width) && _height.Equals(other._height);
        public override bool Equals(object other) => other is Rect r && Equals(r);
        public override int GetHashCode() => HashCode.Combine(_x, _y, _width, _height);

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", _x, _y, _width, _height);
        }
    }
}
