// Stand-in for the Unity engine: Input, reporting the keys and mouse presses the host sent.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_pendingKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        private static readonly bool[] s_pendingDown = new bool[3];
        private static readonly bool[] s_pendingUp = new bool[3];
        private static readonly bool[] s_down = new bool[3];
        private static readonly bool[] s_up = new bool[3];
        private static readonly bool[] s_held = new bool[3];
        internal static Vector3 s_mousePosition;

        public static Vector3 mousePosition
        {
            get { return s_mousePosition; }
        }

        /// <summary>
        /// Keys can only be asked for on their press frame here; Unity's Input also has GetKey and
        /// GetKeyUp, and GetMouseButton, GetMouseButtonDown and GetMouseButtonUp for the mouse.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return s_keysDown.Contains(key);
        }

        internal static void PressKey(KeyCode key)
        {
            s_pendingKeys.Add(key);
        }

        internal static void MouseButton(int button, bool down)
        {
            if (down)
            {
                s_pendingDown[button] = true;
            }
            else
            {
                s_pendingUp[button] = true;
            }
            s_held[button] = down;
        }

        /// <summary>What the host sent since the last frame becomes this frame's input.</summary>
        internal static void BeginFrame()
        {
            s_keysDown.Clear();
            s_keysDown.UnionWith(s_pendingKeys);
            s_pendingKeys.Clear();
            for (int i = 0; i < 3; i++)
            {
                s_down[i] = s_pendingDown[i];
                s_up[i] = s_pendingUp[i];
                s_pendingDown[i] = false;
                s_pendingUp[i] = false;
            }
        }

        internal static void ResetState()
        {
            s_pendingKeys.Clear();
            s_keysDown.Clear();
            for (int i = 0; i < 3; i++)
            {
                s_pendingDown[i] = false;
                s_pendingUp[i] = false;
                s_down[i] = false;
                s_up[i] = false;
                s_held[i] = false;
            }
            s_mousePosition = Vector3.zero;
        }
    }
}
