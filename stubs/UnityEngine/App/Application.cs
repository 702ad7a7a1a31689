// Stand-in for the Unity engine: Application, facts about the running player.
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        LinuxPlayer,
        LinuxEditor
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            // Always a Linux value in this stub, whatever the host system; Unity reports the
            // platform actually running.
            get { return Engine.Editor ? RuntimePlatform.LinuxEditor : RuntimePlatform.LinuxPlayer; }
        }

        public static bool isEditor
        {
            get { return Engine.Editor; }
        }

        public static bool isPlaying
        {
            get { return Engine.Playing; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static string productName
        {
            get { return GameAssembly()?.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? ""; }
        }

        public static string version
        {
            get
            {
                Assembly game = GameAssembly();
                if (game == null)
                {
                    return "";
                }
                string informational = game.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
                string text = informational ?? game.GetName().Version?.ToString() ?? "";
                int plus = text.IndexOf('+');
                return plus >= 0 ? text.Substring(0, plus) : text;
            }
        }

        /// <summary>Sends OnApplicationQuit to the active scripts, then ends the run.</summary>
        public static void Quit()
        {
            // Runs even when Engine.Editor is set, unlike Unity, where Application.Quit is ignored
            // in the editor.
            if (!Engine.HasQuit)
            {
                Engine.SendToActive("OnApplicationQuit");
            }

            Engine.HasQuit = true;
        }

        /// <summary>The game's script assembly when it can be loaded, else the entry assembly.</summary>
        private static Assembly GameAssembly()
        {
            try
            {
                return Assembly.Load("Assembly-CSharp");
            }
            catch (Exception)
            {
                return Assembly.GetEntryAssembly();
            }
        }
    }
}
