// Stand-in for the Unity engine: immediate-mode GUI buttons the host can click by their text.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
    }

    public class GUILayout
    {
        private static readonly List<string> s_pending = new List<string>();
        private static readonly List<string> s_thisPass = new List<string>();

        /// <summary>True once, in the OnGUI pass after the host clicked a button with this text.</summary>
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return s_thisPass.Remove(text);
        }

        internal static void Click(string text)
        {
            s_pending.Add(text);
        }

        internal static void BeginPass()
        {
            s_thisPass.Clear();
            s_thisPass.AddRange(s_pending);
            s_pending.Clear();
        }

        internal static void EndPass()
        {
            s_thisPass.Clear();
        }

        internal static void ResetState()
        {
            s_pending.Clear();
            s_thisPass.Clear();
        }
    }
}
