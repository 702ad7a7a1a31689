// Stand-in for the Unity engine: 2D colliders as world-space circles and axis-aligned boxes.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        internal Vector3 WorldCenter()
        {
            Vector2 local = offset + LocalShapeCenter();
            return transform.TransformPoint(new Vector3(local.x, local.y, 0f));
        }

        internal virtual Vector2 LocalShapeCenter()
        {
            return Vector2.zero;
        }

        internal Vector2 AbsScale()
        {
            Vector3 s = transform.lossyScale;
            return new Vector2(Math.Abs(s.x), Math.Abs(s.y));
        }

        /// <summary>Half size of the world box; a circle returns its radius on both axes.</summary>
        internal virtual Vector2 HalfExtents()
        {
            return Vector2.zero;
        }

        internal virtual bool IsCircle
        {
            get { return false; }
        }

        internal bool OverlapPoint(Vector2 point)
        {
            Vector2 center = WorldCenter();
            Vector2 half = HalfExtents();
            if (IsCircle)
            {
                return (point - center).sqrMagnitude <= half.x * half.x;
            }
            // Boxes stay axis-aligned in world space here, whatever the transform's rotation, in
            // this test and in Overlaps; in Unity a BoxCollider2D turns with its transform.
            return Math.Abs(point.x - center.x) <= half.x && Math.Abs(point.y - center.y) <= half.y;
        }

        internal static bool Overlaps(Collider2D a, Collider2D b)
        {
            if (a.IsCircle && b.IsCircle)
            {
                float r = a.HalfExtents().x + b.HalfExtents().x;
                return ((Vector2)a.WorldCenter() - (Vector2)b.WorldCenter()).sqrMagnitude < r * r;
            }
            if (a.IsCircle || b.IsCircle)
            {
                Collider2D circle = a.IsCircle ? a : b;
                Collider2D box = a.IsCircle ? b : a;
                Vector2 c = circle.WorldCenter();
                Vector2 bc = box.WorldCenter();
                Vector2 bh = box.HalfExtents();
                Vector2 closest = new Vector2(Mathf.Clamp(c.x, bc.x - bh.x, bc.x + bh.x), Mathf.Clamp(c.y, bc.y - bh.y, bc.y + bh.y));
                float r = circle.HalfExtents().x;
                return (c - closest).sqrMagnitude < r * r;
            }
            Vector2 ac = a.WorldCenter();
            Vector2 bcenter = b.WorldCenter();
            Vector2 ah = a.HalfExtents();
            Vector2 bhalf = b.HalfExtents();
            return Math.Abs(ac.x - bcenter.x) < ah.x + bhalf.x && Math.Abs(ac.y - bcenter.y) < ah.y + bhalf.y;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override bool IsCircle
        {
            get { return true; }
        }

        internal override Vector2 HalfExtents()
        {
            Vector2 s = AbsScale();
            float r = radius * Math.Max(s.x, s.y);
            return new Vector2(r, r);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 HalfExtents()
        {
            return Vector2.Scale(size, AbsScale()) * 0.5f;
        }
    }

    /// <summary>Treated as its bounding box.</summary>
    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(0.5f, 1f);

        internal override Vector2 HalfExtents()
        {
            return Vector2.Scale(size, AbsScale()) * 0.5f;
        }
    }

    /// <summary>Treated as the bounding box of its points.</summary>
    public class PolygonCollider2D : Collider2D
    {
        [SerializeField] private Vector2[] _points =
        {
            new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f)
        };

        internal override Vector2 LocalShapeCenter()
        {
            GetLocalBox(out Vector2 min, out Vector2 max);
            return (min + max) * 0.5f;
        }

        internal override Vector2 HalfExtents()
        {
            GetLocalBox(out Vector2 min, out Vector2 max);
            return Vector2.Scale((max - min) * 0.5f, AbsScale());
        }

        private void GetLocalBox(out Vector2 min, out Vector2 max)
        {
            min = _points.Length > 0 ? _points[0] : Vector2.zero;
            max = min;
            foreach (Vector2 p in _points)
            {
                min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
                max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
            }
        }
    }
}
