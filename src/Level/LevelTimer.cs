/*
 * Time bar for a level, showing star thresholds and taking stars away as elapsed level time passes
 * them. Init reads the game mode from the active profile: the bar is disabled in Easy mode and in
 * scenes whose name contains "Main". Otherwise it places cached star icons on the bar, one in Hard
 * mode and three in Normal, and queues them in the order they will be lost. Each frame Update
 * shrinks the bar, moves the particles, starts a warning sound 30 time units before the next
 * threshold and removes the front star once that threshold is passed. LevelMenu mutes and unmutes
 * the warning through Mute and UnMute.
 */
using Profile;
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Game.Level;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Level
{
    public class LevelTimer : SceneSingleton<LevelTimer>
    {
        [SerializeField] private Image _progressBar = default;
        [SerializeField] private RectTransform _particles = default;
        [SerializeField] private GameObject _starPrefab = default;

        [SerializeField] private TextMeshProUGUI currentTime = default;
        [SerializeField] private TextMeshProUGUI threeStarTime = default;
        [SerializeField] private TextMeshProUGUI twoStarTime = default;
        [SerializeField] private TextMeshProUGUI oneStarTime = default;
        [SerializeField] private AudioData _timeIsUpSound = default;
        [SerializeField] private AudioData _starOffSound = default;

        private AudioSource _soundSource;
        /// <summary>
        /// Height of the particles' parent rect, cached in Init and used each frame to convert the
        /// normalized time into a vertical particle position.
        /// </summary>
        private float _parentHeight;
        private float _threeStarsNormalized;
        private float _twoStarsNormalized;
        /// <summary>
        /// Front of the queue is always the star lost next; its Count selects which threshold
        /// Update checks.
        /// </summary>
        private Queue<Animator> _levelStars;
        private int gameMode;

        /// <summary>
        /// Re-running Init destroys the existing star icons and rebuilds the bar for the new mode.
        /// </summary>
        public void OnDifficultyChange()
        {
            Init();
        }

        protected override void Init()
        {
            // Read on every Init rather than once, so a difficulty change takes effect when Init
            // runs again.
            gameMode = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GameMode;
            if (gameMode == GameMode.Easy)
            {
                gameObject.SetActive(false);
                return;
            }
            
            if(SceneManager.GetActiveScene().name.Contains("Main"))
            {
                gameObject.SetActive(false);
                return;
            }
            
            gameObject.SetActive(true);
            
            currentTime.gameObject.SetActive(false);
            threeStarTime.gameObject.SetActive(false);
            twoStarTime.gameObject.SetActive(false);
            oneStarTime.gameObject.SetActive(false);

            // Null only on the first Init; on later calls the old star icons are destroyed before
            // new ones are made.
            if (_levelStars != null)
            {
                while (_levelStars.Count > 0)
                {
                    Destroy(_levelStars.Dequeue().gameObject);
                }
            }
            
            _progressBar.fillAmount = 1;
            _parentHeight = ((RectTransform) _particles.parent).rect.height;
            // Starts the particles at the top edge of the parent, half its height above the
            // center.
            _particles.anchoredPosition = new Vector2(0, _parentHeight / 2);

            _levelStars = new Queue<Animator>();

            var cachablePrefab = _starPrefab.GetComponent<CachablePrefab>();
            var star = SceneSingleton<PrefabsCache>.Instance.GetCachedInstanceForPrefab(cachablePrefab);
            _levelStars.Enqueue(star.GetComponent<Animator>());
            star.transform.SetParent(_progressBar.transform, false);
            ((RectTransform) star.transform).pivot = new Vector2(0, 0.5f);

            var config = (ValderaLevelConfig) SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;

            if(gameMode == GameMode.Hard)
            {
                // Fraction of the one-star time left when the first star is lost, e.g. OneStarTime
                // 120 and ThreeStarsTime 60 give (120-60)/120 = 0.5, so the star sits halfway up
                // the bar; Hard mode uses the shorter FourStarsTime instead.
                _threeStarsNormalized = (config.OneStarTime - config.FourStarsTime) / config.OneStarTime;  
            }
            else
            {
                _threeStarsNormalized = (config.OneStarTime - config.ThreeStarsTime) / config.OneStarTime;
            }
            
            _twoStarsNormalized = (config.OneStarTime - config.TwoStarsTime) / config.OneStarTime;

            // With the pivot at the left middle, the star's local y is the threshold fraction of
            // the bar's height.
            star.transform.localPosition = new Vector3(0, _threeStarsNormalized * ((RectTransform) _progressBar.transform).rect.height, 0);

            // Only Normal mode gets the second and third stars; Hard keeps just the one above.
            if (gameMode == GameMode.Normal)
            {
                star = SceneSingleton<PrefabsCache>.Instance.GetCachedInstanceForPrefab(cachablePrefab);
                _levelStars.Enqueue(star.GetComponent<Animator>());
                star.transform.SetParent(_progressBar.transform, false);
                ((RectTransform) star.transform).pivot = new Vector2(0, 0.5f);
                star.transform.localPosition = new Vector3(0, _twoStarsNormalized * ((RectTransform) _progressBar.transform).rect.height, 0);
                
                star = SceneSingleton<PrefabsCache>.Instance.GetCachedInstanceForPrefab(cachablePrefab);
                _levelStars.Enqueue(star.GetComponent<Animator>());
                star.transform.SetParent(_progressBar.transform, false);
                ((RectTransform) star.transform).pivot = new Vector2(0, 0.5f);
                star.transform.localPosition = new Vector3(0, 0, 0);
                // The last star sits at the bottom of the bar and stays hidden; Update later
                // removes it from the queue without an animation.
                star.SetActive(false);
            }

            // Flipped to the fraction of time elapsed at each threshold, the form Ease works with,
            // e.g. 0.5 stays 0.5 and 0.25 becomes 0.75.
            _threeStarsNormalized = 1 - _threeStarsNormalized;
            _twoStarsNormalized = 1 - _twoStarsNormalized;

            SceneSingleton<EventManager>.Instance.AddEventListener<LevelEvent>(OnLevelEvent);
        }

        /// <summary>
        /// Only affects a warning sound that is currently playing; with none it does nothing.
        /// </summary>
        public void Mute()
        {
            if (_soundSource != null)
            {
                _soundSource.mute = true;
            }
        }

        public void UnMute()
        {
            if (_soundSource != null)
            {
                _soundSource.mute = false;
            }
        }

        /// <summary>
        /// Failure only stops the listener and the warning sound; the star icons and the bar stay
        /// where they are.
        /// </summary>
        private void OnLevelEvent(LevelEvent levelEvent)
        {
            if (levelEvent.EventSubtype != LevelEventType.Failed)
            {
                return;
            }

            OnDestroy();
        }

        private void OnDestroy()
        {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelEvent>(OnLevelEvent);
            
            if (_soundSource != null)
            {
                SceneSingleton<AudioManager>.Instance.StopSound(_soundSource);
            }
        }

        /// <summary>
        /// Only runs while the object is active, so it is skipped in Easy mode and menu scenes,
        /// where Init returned before creating the queue.
        /// </summary>
        private void Update()
        {
            var config = (ValderaLevelConfig) SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;

            // Normal mode stops updating once every star is gone; Hard mode keeps draining the bar
            // after its single star is lost.
            if (_levelStars.Count <= 0 && gameMode != GameMode.Hard)
            {
                return;
            }

            var levelTime = SceneSingleton<Belmera.Game.Level.Level>.Instance.CurrentLevelTime;
            // Elapsed fraction of the one-star time, clamped to 0..1, e.g. OneStarTime 120 and
            // level time 30 give 1 - 90/120 = 0.25, so the fill is 0.75.
            var normalizedLevelTime = 1f - (Mathf.Clamp((config.OneStarTime - levelTime), 0, config.OneStarTime) / config.OneStarTime);

            _progressBar.fillAmount = 1 - normalizedLevelTime;
            // The particles move from -H/2 at time 0 to +H/2 at the one-star time, e.g. 0.25 gives
            // H/4 - H/2 = -H/4.
            _particles.anchoredPosition = new Vector2(0, _parentHeight * normalizedLevelTime - _parentHeight / 2);

            if (_soundSource == null)
            {
                // The queue count selects the threshold about to be passed, and the warning starts
                // 30 time units before it; since a new sound starts only when none is held, just
                // one warning plays at a time.
                if ((_levelStars.Count == 3 && levelTime > config.ThreeStarsTime - 30) ||
                    (_levelStars.Count == 2 && levelTime > config.TwoStarsTime - 30) ||
                    (_levelStars.Count == 1 && levelTime > (gameMode == GameMode.Hard ? config.FourStarsTime : config.OneStarTime) - 30))
                {
                    _soundSource = SceneSingleton<AudioManager>.Instance.PlaySound(null, _timeIsUpSound);
                }
            }

            if (gameMode == GameMode.Hard)
            {
                // Hard mode's only star is lost after FourStarsTime (90% of the three-star time).
                if (_levelStars.Count == 1 && levelTime > config.FourStarsTime)
                {
                    if (_soundSource != null)
                    {
                        // The warning is stopped and released before the star goes, so the next
                        // threshold can start a new one.
                        SceneSingleton<AudioManager>.Instance.StopSound(_soundSource);
                        _soundSource = null;
                    }

                    var star = _levelStars.Dequeue();
                    star.Play("Disappear");
                    SceneSingleton<AudioManager>.Instance.PlaySound(null, _starOffSound);
                    // Each branch returns after removing one star, so at most one star is lost per
                    // frame even when several thresholds were passed at once.
                    return;
                }
            }
            else
            {
                if (_levelStars.Count == 3 && levelTime > config.ThreeStarsTime)
                {
                    if (_soundSource != null)
                    {
                        SceneSingleton<AudioManager>.Instance.StopSound(_soundSource);
                        _soundSource = null;
                    }

                    var star = _levelStars.Dequeue();
                    star.Play("Disappear");
                    SceneSingleton<AudioManager>.Instance.PlaySound(null, _starOffSound);
                    return;
                }

                if (_levelStars.Count == 2 && levelTime > config.TwoStarsTime)
                {
                    if (_soundSource != null)
                    {
                        SceneSingleton<AudioManager>.Instance.StopSound(_soundSource);
                        _soundSource = null;
                    }

                    var star = _levelStars.Dequeue();
                    star.Play("Disappear");
                    SceneSingleton<AudioManager>.Instance.PlaySound(null, _starOffSound);
                    return;
                }

                if (_levelStars.Count == 1 && levelTime > config.OneStarTime)
                {
                    if (_soundSource != null)
                    {
                        SceneSingleton<AudioManager>.Instance.StopSound(_soundSource);
                        _soundSource = null;
                    }

                    // This is the hidden bottom star, so it is only dequeued, with no Disappear
                    // animation.
                    _levelStars.Dequeue();
                    SceneSingleton<AudioManager>.Instance.PlaySound(null, _starOffSound);
                    return;
                }
			}
        }

        /// <summary>
        /// Piecewise easing split at the two elapsed-time thresholds: each segment is mapped to
        /// 0..1, eased and scaled back, so the curve passes through both thresholds exactly. E.g.
        /// with a first threshold of 0.5 and t = 0.25, the result is 0.5 * NormalizedEase(0.5) =
        /// 0.375.
        /// </summary>
        private float Ease(float t)
        {
            if (t < _threeStarsNormalized)
            {
                return _threeStarsNormalized * NormalizedEase(t / _threeStarsNormalized);
            }

            if (t < _twoStarsNormalized)
            {
                return (_twoStarsNormalized - _threeStarsNormalized) *
                       NormalizedEase((t - _threeStarsNormalized) / (_twoStarsNormalized - _threeStarsNormalized)) +
                       _threeStarsNormalized;
            }

            return (1 - _twoStarsNormalized) * NormalizedEase((t - _twoStarsNormalized) / (1 - _twoStarsNormalized)) +
                   _twoStarsNormalized;
        }

        /// <summary>
        /// Ease-out curve that maps 0 to 0 and 1 to 1 and slows toward the end, e.g. 0.5 gives
        /// 0.75.
        /// </summary>
        private float NormalizedEase(float t)
        {
            return t * (2 - t);
        }
    }
}
