// Stand-in for the Unity engine: Cursor, whose texture the host records.
namespace UnityEngine
{
    public enum CursorMode
    {
        Auto = 0
    }

    public static class Cursor
    {
        internal static Texture2D s_texture;

        public static bool visible { get; set; } = true;

        /// <summary>A null texture goes back to the system cursor.</summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            s_texture = texture;
        }

        internal static void ResetState()
        {
            s_texture = null;
            visible = true;
        }
    }
}
