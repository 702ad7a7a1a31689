// Stand-in for the Unity engine: Gizmos, recording what an editor gizmo pass draws.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>One drawn gizmo: Kind is "Sphere", "WireSphere", "Line", "WireCube" or "DebugLine".</summary>
    public readonly struct GizmoRecord
    {
        public GizmoRecord(string kind, Vector3 position, Vector3 end, Vector3 size, float radius, Color color)
        {
            Kind = kind;
            Position = position;
            End = end;
            Size = size;
            Radius = radius;
            Color = color;
        }

        public string Kind { get; }

        /// <summary>The centre of a sphere or cube, the start of a line.</summary>
        public Vector3 Position { get; }

        public Vector3 End { get; }
        public Vector3 Size { get; }
        public float Radius { get; }
        public Color Color { get; }

        public override string ToString()
        {
            return Kind + " " + Position + " " + End + " " + Size + " " + Radius;
        }
    }

    public static class Gizmos
    {
        internal static readonly List<GizmoRecord> s_records = new List<GizmoRecord>();
        internal static bool s_inPass;

        public static Color color { get; set; } = Color.white;

        public static void DrawSphere(Vector3 center, float radius)
        {
            Record(new GizmoRecord("Sphere", center, center, Vector3.zero, radius, color));
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            Record(new GizmoRecord("WireSphere", center, center, Vector3.zero, radius, color));
        }

        private static void Record(GizmoRecord record)
        {
            if (s_inPass)
            {
                s_records.Add(record);
            }
        }

        internal static void ResetState()
        {
            s_records.Clear();
            s_inPass = false;
            color = Color.white;
        }
    }
}
