// Stand-in for the Unity engine: trigger enter/exit between overlapping 2D colliders, and mouse picking.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class TriggerWorld
    {
        private static readonly List<(Collider2D a, Collider2D b)> s_touching = new List<(Collider2D, Collider2D)>();

        /// <summary>One fixed step: any two enabled colliders on different active objects that overlap touch.</summary>
        internal static void Step()
        {
            List<Collider2D> colliders = LiveColliders();
            List<(Collider2D a, Collider2D b)> now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    // In this stub any two overlapping colliders touch, unlike Unity, which sends
                    // OnTriggerEnter2D only when one of them is a trigger and a Rigidbody2D is
                    // involved.
                    if (a.gameObject != b.gameObject && Collider2D.Overlaps(a, b))
                    {
                        now.Add(Ordered(a, b));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) pair in s_touching.ToArray())
            {
                if (!now.Contains(pair))
                {
                    s_touching.Remove(pair);
                    Messages.SendToGameObject(pair.a.IsAlive ? pair.a.gameObject : null, "OnTriggerExit2D", pair.b);
                    Messages.SendToGameObject(pair.b.IsAlive ? pair.b.gameObject : null, "OnTriggerExit2D", pair.a);
                }
            }
            foreach ((Collider2D a, Collider2D b) pair in now)
            {
                if (!s_touching.Contains(pair))
                {
                    s_touching.Add(pair);
                    Messages.SendToGameObject(pair.a.gameObject, "OnTriggerEnter2D", pair.b);
                    Messages.SendToGameObject(pair.b.gameObject, "OnTriggerEnter2D", pair.a);
                }
            }
        }

        private static (Collider2D, Collider2D) Ordered(Collider2D a, Collider2D b)
        {
            return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
        }

        private static List<Collider2D> LiveColliders()
        {
            List<Collider2D> result = new List<Collider2D>();
            foreach (GameObject go in Engine.GameObjects)
            {
                if (!go.IsAlive || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go._components)
                {
                    if (c is Collider2D collider && collider.enabled && collider.IsAlive)
                    {
                        result.Add(collider);
                    }
                }
            }
            return result;
        }

        /// <summary>The collider under a world point nearest the camera (lowest z; the newest on a tie).</summary>
        internal static Collider2D Pick(Vector2 worldPoint)
        {
            Collider2D best = null;
            foreach (Collider2D collider in LiveColliders())
            {
                if (collider.OverlapPoint(worldPoint) && (best == null || collider.transform.position.z <= best.transform.position.z))
                {
                    best = collider;
                }
            }
            return best;
        }

        internal static void Clear()
        {
            s_touching.Clear();
        }
    }
}
