/*
 * The abstract, serializable base for saved player settings: name, sound and music volumes, and
 * fullscreen and system-cursor flags, each a plain field with a default. Subclasses define how
 * named persistent resource counts are read and saved.
 */
using System;

namespace Belmera.Common.Profiles
{
    /// <summary>
    /// The settings every player profile keeps; a game's profile adds its progress.
    /// </summary>
    [Serializable]
    public abstract class PlayerProfile
    {
        /// <summary>
        /// Starts empty; only code in this assembly can change it, through the internal setter.
        /// </summary>
        private string _playerName = "";
        /// <summary>
        /// Both volumes default to 1, matching the defaults AudioManager keeps when no profile is
        /// active.
        /// </summary>
        private float _soundVolume = 1f;
        private float _musicVolume = 1f;
        private bool _fullscreen;
        private bool _systemCursor;

        public string PlayerName
        {
            get { return _playerName; }
            internal set { _playerName = value; }
        }

        public float SoundVolume
        {
            get { return _soundVolume; }
            set { _soundVolume = value; }
        }

        public float MusicVolume
        {
            get { return _musicVolume; }
            set { _musicVolume = value; }
        }

        public bool Fullscreen
        {
            get { return _fullscreen; }
            set { _fullscreen = value; }
        }

        public bool SystemCursor
        {
            get { return _systemCursor; }
            set { _systemCursor = value; }
        }

        public abstract float GetPersistentResourceCount(string resourceName);

        public abstract void SavePersistentResourceCount(string resourceName, float resourceCount);
    }
}
