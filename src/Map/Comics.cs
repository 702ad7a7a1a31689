/*
 * Serializable inspector data for comic sequences: each Comics holds its ordered frames, a gating
 * level name, a prefab spawned while it plays and a sound, and each ComicsFrame pairs a picture
 * with an optional caption key.
 */
using Belmera.Common.Audio;
using Belmera.Common.Localization;
using UnityEngine;

namespace Map
{
    [System.Serializable]
    public class Comics
    {
        [SerializeField]
        private ComicsFrame[] _comicsFrames;

        /// <summary>
        /// Level whose completion unlocks this comic; empty means no gate. It is also the suffix of
        /// the profile key that marks the comic as shown.
        /// </summary>
        [SerializeField]
        private string _showAfterLevel;

        [SerializeField]
        private GameObject _comicsPrefab;
        
        [SerializeField]
        private AudioData _sound;

        public ComicsFrame[] ComicsFrames { get => _comicsFrames; }
        public GameObject ComicsPrefab { get => _comicsPrefab; }
        
        public AudioData Sound { get => _sound; }
        
        public string ShowAfterLevel { get => _showAfterLevel;}
    }

    
    [System.Serializable]
    public class ComicsFrame
    {
        [SerializeField]
        private Sprite _sprite;
        
        [SerializeField][LocalizationKey]
        private string _localizationKey;

        public Sprite Sprite { get => _sprite;}
        public string LocalizationKey { get => _localizationKey;}
    }
}
