// Stand-in for the Unity engine: Bounds, an axis-aligned box from a centre and a size.
using System;

namespace UnityEngine
{
    public struct Bounds : IEquatable<Bounds>
    {
        private Vector3 _center;
        private Vector3 _extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            _center = center;
            _extents = size * 0.5f;
        }

        public Vector3 center { get => _center; set => _center = value; }
        public Vector3 size { get => _extents * 2f; set => _extents = value * 0.5f; }

        public bool Equals(Bounds other) => _center.Equals(other._center) && _extents.Equals(other._extents);
        public override bool Equals(object other) => other is Bounds b && Equals(b);
        public override int GetHashCode() => HashCode.Combine(_center, _extents);

        public override string ToString()
        {
            return "Center: " + _center + ", Extents: " + _extents;
        }
    }
}
