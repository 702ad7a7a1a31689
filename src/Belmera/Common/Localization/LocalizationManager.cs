using System.Collections.Generic;
using System.IO;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Common.Localization
{
    /// <summary>
    /// Texts by key from StreamingAssets/localization.txt, one "key, tab, text" per line. Line
    /// breaks inside a text are stored as a literal backslash and n, which callers replace. A
    /// missing key gives an empty string.
    /// </summary>
    public class LocalizationManager : ApplicationSingleton<LocalizationManager>
    {
        private const string FileName = "localization.txt";

        private static Dictionary<string, string> _strings;

        public string GetString(string key)
        {
            return GetStringInEditor(key);
        }

        /// <summary>
        /// Reads the same table without the singleton, so it also works outside play mode.
        /// </summary>
        public static string GetStringInEditor(string key)
        {
            if (_strings == null)
            {
                _strings = Load();
            }

            return key != null && _strings.TryGetValue(key, out var text) ? text : string.Empty;
        }

        private static Dictionary<string, string> Load()
        {
            var strings = new Dictionary<string, string>();
            var path = Path.Combine(Application.streamingAssetsPath, FileName);
            if (!File.Exists(path))
            {
                Debug.LogError("No localization file at " + path);
                return strings;
            }

            foreach (var line in File.ReadAllLines(path))
            {
                var tab = line.IndexOf('\t');
                if (tab > 0)
                {
                    strings[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }

            return strings;
        }
    }
}
