/*
 * Plays comic sequences full-screen over the map. At the end of its first frame it subscribes to
 * level unlocks and runs the check once at once, opening the first comic whose gate level is
 * complete and which the profile has not marked yet. Each comic that opens is marked with a
 * persistent resource named "comics" plus its gate name. While a comic is open, the UI steps
 * through its frames and can play its sound. Skip closes the comic and restores the map and music,
 * or chains straight into the next comic when that one is gated on "Comics5".
 */
using System.Collections;
using System.Linq;
using JetBrains.Annotations;
using Profile;
using Belmera.Common.Audio;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine.UI;
using UnityEngine;

namespace Map
{
    /// <summary>
    /// Описываем нескольно комиксов в одном окне.
    /// </summary>
    public class ComicsWindow : Window
    {
        [SerializeField]
        private Image _comicsImage;

        [SerializeField]
        private TextMeshProUGUI _text;
        
        [SerializeField]
        private Comics[] _comicses;

        [SerializeField]
        private AudioClip _mainTheme;

        [SerializeField]
        private GameObject _mapCanvas;

        /// <summary>
        /// Index of the frame on screen within _comicsFrames; each Show resets it to 0.
        /// </summary>
        private int _comicsFrameIndex;

        private ComicsFrame[] _comicsFrames;

        

        private GameObject _currentComics;
        /// <summary>
        /// Position of the open comic in _comicses, which UpdateText, Skip and PlaySound use.
        /// </summary>
        private int _currentIndex;

        private IEnumerator Start()
        {
            yield return new WaitForEndOfFrame();

                SceneSingleton<EventManager>.Instance.AddEventListener<LevelUnlockEvent>(OnLevelUnlock);


                OnLevelUnlock(null);
        }
      
        private void OnLevelUnlock(LevelUnlockEvent obj)
        {
            foreach (var comics in _comicses)
            {
                // An empty gate makes a comic eligible at once; otherwise its level must be
                // complete. GetLevelResult adds an empty result for a level name it does not know.
                if (!string.IsNullOrEmpty(comics.ShowAfterLevel) && !SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GetLevelResult(comics.ShowAfterLevel).Complete)
                {
                    continue;
                }

                // A stored count above zero means the comic was already shown; for example, the
                // gate "Comics5" uses the key "comicsComics5".
                if (SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GetPersistentResourceCount("comics" + comics.ShowAfterLevel) > float.Epsilon)
                {
                    continue;
                }
                Show(comics);
                SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().SavePersistentResourceCount("comics" + comics.ShowAfterLevel, 1);
                // At most one comic opens per call. The marker is saved as the comic opens, so
                // skipping it early does not replay it.
                break;
            }
        }

        public void Show(int index)
        {
            Show(_comicses[index]);
        }

        private void Show(Comics comics)
        {
            _mapCanvas.SetActive(false);
            SceneSingleton<AudioManager>.Instance.PlayMusic(null, MusicSwitchType.Crossfades);
            // IndexOf compares references, so comics must be an element of _comicses itself.
            _currentIndex = _comicses.ToList().IndexOf(comics);
            _comicsFrameIndex = 0;
            _comicsFrames = comics.ComicsFrames;
            // Requires at least one frame, because index 0 is read without a check.
            ShowCurrentComicsFrame();
            
            _currentComics = Instantiate(comics.ComicsPrefab);
            // _window comes from the base Window; when it is unset, the first child of this object
            // becomes the window root.
            if (_window == null)
            {
                _window = transform.GetChild(0).gameObject;
            }
            _window.SetActive(true);
        }


        /// <summary>
        /// Shows the current frame's picture and caption; a frame without a caption keeps the last
        /// caption.
        /// </summary>
        private void ShowCurrentComicsFrame()
        {
            var comicsFrame = _comicsFrames[_comicsFrameIndex];
            _comicsImage.sprite = comicsFrame.Sprite;
            if (string.IsNullOrEmpty(comicsFrame.LocalizationKey))
            {
                return;
            }
            _text.text = SceneSingleton<LocalizationManager>.Instance.GetString(comicsFrame.LocalizationKey);
            // Literal backslash-n sequences in the localized text become real line breaks.
            _text.text = _text.text.Replace("\\n", "\n");
        }

        public void UpdateText()
        {
            // Advances one frame and stops on the last: with three frames the index goes 0, 1, 2,
            // and further calls do nothing.
            if (_comicses[_currentIndex].ComicsFrames.Length - 1 > _comicsFrameIndex)
            {
                _comicsFrameIndex += 1;
                ShowCurrentComicsFrame();
            }
        }

        public void UpdateText(string localizationKey)
        {
            // Sets the caption directly, without the line-break replacement that frame captions
            // get.
            _text.text = SceneSingleton<LocalizationManager>.Instance.GetString(localizationKey);
        }

        public void Skip()
        {
            _window.SetActive(false);
            Destroy(_currentComics);
            _mapCanvas.SetActive(true);
            SceneSingleton<AudioManager>.Instance.StopAllSounds();
            //show second comics
            if (_currentIndex < _comicses.Length - 1)
            {
                // Only the next comic in the array can chain, and only when its gate is "Comics5"
                // and it has no marker yet. In that case it is shown and marked, and the main
                // theme is not started.
                var comics = _comicses[_currentIndex + 1];
                if (comics.ShowAfterLevel == "Comics5")
                {
                    if (SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>()
                            .GetPersistentResourceCount("comics" + comics.ShowAfterLevel) <= float.Epsilon)
                    {
                        Show(comics);
                        SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().SavePersistentResourceCount("comics" + comics.ShowAfterLevel, 1);
                        return;
                    }
                }
            }
            // Reached when nothing chains; the main theme switches in immediately rather than
            // crossfading.
            SceneSingleton<AudioManager>.Instance.PlayMusic(_mainTheme, MusicSwitchType.Immediately);
        }

        public void PlaySound()
        {
            SceneSingleton<AudioManager>.Instance.StopAllSounds();
            
            // Uses the sound of the comic at _currentIndex, so a comic must have been shown first.
            SceneSingleton<AudioManager>.Instance.PlaySound(null, _comicses[_currentIndex].Sound);
        }
        
        private void OnDestroy()
        {
            // The null-conditional skips the removal when Instance is null.
            SceneSingleton<EventManager>.Instance
                ?.RemoveEventListener<LevelUnlockEvent>(OnLevelUnlock);
        }
    }
}
