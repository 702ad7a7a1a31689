using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Common.Profiles
{
    /// <summary>
    /// Keeps one file per player name in ProfilesPath and the name of the active profile, which is
    /// loaded again on the next run. The nameless profile of a first start is saved too, but not
    /// listed among the players.
    /// </summary>
    public class ProfileManager : ApplicationSingleton<ProfileManager>
    {
        private const string FilePrefix = "profile_";
        private const string FileExtension = ".xml";
        private const string ActiveFileName = "active.txt";

        private PlayerProfile _activeProfile;

        public static string ProfilesPath { get; set; } = Path.GetTempPath();

        public static bool CurrentProfileCorrupted { get; set; }

        public static string CorruptedProfileName { get; private set; }

        public string ActiveProfileName => _activeProfile?.PlayerName;

        /// <summary>
        /// The live active profile; with none active yet, the one active in the last run, if any.
        /// </summary>
        public T GetActiveProfile<T>() where T : PlayerProfile
        {
            var activeFile = Path.Combine(ProfilesPath, ActiveFileName);
            if (_activeProfile == null && !typeof(T).IsAbstract && File.Exists(activeFile))
            {
                _activeProfile = Load(typeof(T), File.ReadAllText(activeFile));
            }

            return _activeProfile as T;
        }

        /// <summary>
        /// Saves the active profile, then loads the named one, or makes and saves a new one when
        /// there is no file. A file that cannot be read is reported through CurrentProfileCorrupted
        /// and replaced by a new profile.
        /// </summary>
        public void SetActiveProfile<T>(string name) where T : PlayerProfile, new()
        {
            Save(_activeProfile);
            _activeProfile = Load(typeof(T), name);
            if (_activeProfile == null)
            {
                _activeProfile = new T {PlayerName = name};
                Save(_activeProfile);
            }

            RememberActive();
        }

        public void RenameActiveProfile(string name)
        {
            File.Delete(GetPath(_activeProfile.PlayerName));
            _activeProfile.PlayerName = name;
            Save(_activeProfile);
            RememberActive();
        }

        public List<string> GetProfileNames()
        {
            if (!Directory.Exists(ProfilesPath))
            {
                return new List<string>();
            }

            return Directory.GetFiles(ProfilesPath, FilePrefix + "*" + FileExtension)
                .Select(path => Path.GetFileName(path))
                .Select(file => Uri.UnescapeDataString(file.Substring(FilePrefix.Length,
                    file.Length - FilePrefix.Length - FileExtension.Length)))
                .Where(name => name.Length > 0)
                .OrderBy(name => name, StringComparer.Ordinal)
                .ToList();
        }

        /// <summary>
        /// Deleting the active profile activates a remaining one, or a nameless one.
        /// </summary>
        public void DeleteProfile<T>(string name) where T : PlayerProfile, new()
        {
            File.Delete(GetPath(name));
            if (_activeProfile == null || _activeProfile.PlayerName != name)
            {
                return;
            }

            _activeProfile = null;
            SetActiveProfile<T>(GetProfileNames().FirstOrDefault() ?? "");
        }

        /// <summary>
        /// Saves what the menus changed on the active profile since it was last saved.
        /// </summary>
        private void OnApplicationQuit()
        {
            Save(_activeProfile);
        }

        private static string GetPath(string name)
        {
            return Path.Combine(ProfilesPath, FilePrefix + Uri.EscapeDataString(name) + FileExtension);
        }

        private static PlayerProfile Load(Type type, string name)
        {
            var path = GetPath(name);
            if (!File.Exists(path))
            {
                return null;
            }

            try
            {
                using (var stream = File.OpenRead(path))
                {
                    return (PlayerProfile) new DataContractSerializer(type).ReadObject(stream);
                }
            }
            catch (Exception exception)
            {
                Debug.LogWarning("Profile " + name + " cannot be read: " + exception.Message);
                CurrentProfileCorrupted = true;
                CorruptedProfileName = name;
                var profile = (PlayerProfile) Activator.CreateInstance(type);
                profile.PlayerName = name;
                Save(profile);
                return profile;
            }
        }

        private static void Save(PlayerProfile profile)
        {
            if (profile == null)
            {
                return;
            }

            Directory.CreateDirectory(ProfilesPath);
            using (var stream = File.Create(GetPath(profile.PlayerName)))
            {
                new DataContractSerializer(profile.GetType()).WriteObject(stream, profile);
            }
        }

        private void RememberActive()
        {
            File.WriteAllText(Path.Combine(ProfilesPath, ActiveFileName), _activeProfile.PlayerName);
        }
    }
}
