/*
 * Handles sound and music for the whole application as an ApplicationSingleton. Each PlaySound
 * creates a child object with its own AudioSource, tracked in _sounds until StopSound destroys it,
 * while one looping AudioSource on the manager carries the music. PlayMusic either swaps the clip
 * at once or runs a Crossfade coroutine, and _fade keeps to one fade at a time. Init must run
 * before SetMusicVolume, which writes to the _music that Init creates.
 */
using System.Collections;
using System.Collections.Generic;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Common.Audio
{
    /// <summary>
    /// Plays sounds on sources of their own and one music track at a time, at the volumes of the
    /// active profile.
    /// </summary>
    public class AudioManager : ApplicationSingleton<AudioManager>
    {
        /// <summary>
        /// Seconds for each half of a crossfade, counted in unscaled time so a zero timescale does
        /// not stall the fade.
        /// </summary>
        private const float FadeTime = 0.5f;

        private readonly List<AudioSource> _sounds = new List<AudioSource>();
        private AudioSource _music;
        /// <summary>
        /// The running Crossfade or null; PlayMusic stops it before any new switch.
        /// </summary>
        private Coroutine _fade;
        /// <summary>
        /// Multiplied into a sound's own volume only when it starts, so changing it leaves sounds
        /// already playing as they were.
        /// </summary>
        private float _soundVolume = 1f;
        private float _musicVolume = 1f;

        protected override void Init()
        {
            _music = gameObject.AddComponent<AudioSource>();
            _music.loop = true;
            var profile = ProfileManager.Instance.GetActiveProfile<PlayerProfile>();
            // Without an active profile both volumes stay at their default of 1.
            if (profile != null)
            {
                SetSoundVolume(profile.SoundVolume);
                SetMusicVolume(profile.MusicVolume);
            }
        }

        /// <summary>
        /// Plays the sound on a new source under parent, or under the manager when it is null, and
        /// returns that source so the caller can mute or stop it.
        /// </summary>
        public AudioSource PlaySound(Transform parent, AudioData audioData)
        {
            var soundObject = new GameObject(audioData.name);
            soundObject.transform.SetParent(parent != null ? parent : transform);
            var source = soundObject.AddComponent<AudioSource>();
            source.clip = audioData.Clip;
            source.loop = audioData.Loop;
            // Example: an AudioData volume of 0.8 with a sound volume of 0.5 plays at 0.4.
            source.volume = audioData.Volume * _soundVolume;
            source.Play();
            _sounds.Add(source);
            // Looping sounds end only through StopSound; a one-shot is stopped after its clip
            // length in real time, or after a zero wait when it has no clip.
            if (!audioData.Loop)
            {
                StartCoroutine(StopWhenDone(source, audioData.Clip != null ? audioData.Clip.length : 0f));
            }

            return source;
        }

        public void StopSound(AudioSource source)
        {
            // Removal comes before the null check, so a source whose object is already destroyed
            // still leaves the list.
            _sounds.Remove(source);
            if (source != null)
            {
                source.Stop();
                Destroy(source.gameObject);
            }
        }

        public void StopAllSounds()
        {
            // ToArray iterates over a copy, because StopSound removes from _sounds and changing a
            // list inside its own foreach would throw.
            foreach (var source in _sounds.ToArray())
            {
                StopSound(source);
            }
        }

        /// <summary>
        /// Switches the music; a null clip fades the music out.
        /// </summary>
        public void PlayMusic(AudioClip clip, MusicSwitchType switchType = MusicSwitchType.Crossfades)
        {
            if (_fade != null)
            {
                StopCoroutine(_fade);
                _fade = null;
            }

            // With nothing playing there is nothing to fade out, so the switch is immediate;
            // resetting the volume also undoes a level left low by a fade stopped above.
            if (switchType == MusicSwitchType.Immediately || !_music.isPlaying)
            {
                SwitchMusic(clip);
                _music.volume = _musicVolume;
                return;
            }

            _fade = StartCoroutine(Crossfade(clip));
        }

        public void SetSoundVolume(float volume)
        {
            _soundVolume = volume;
        }

        public void SetMusicVolume(float volume)
        {
            _musicVolume = volume;
            // Takes effect at once, even mid-crossfade, where the next fade step rescales from
            // this new value.
            _music.volume = volume;
        }

        private void SwitchMusic(AudioClip clip)
        {
            _music.Stop();
            _music.clip = clip;
            if (clip != null)
            {
                _music.Play();
            }
        }

        private IEnumerator Crossfade(AudioClip clip)
        {
            for (var time = 0f; time < FadeTime; time += Time.unscaledDeltaTime)
            {
                // Fade out: at 0.25 s of 0.5 s the volume is half of _musicVolume.
                _music.volume = _musicVolume * (1f - time / FadeTime);
                yield return null;
            }

            SwitchMusic(clip);
            // A null clip skips the fade-in, leaving the music stopped by SwitchMusic.
            for (var time = 0f; clip != null && time < FadeTime; time += Time.unscaledDeltaTime)
            {
                _music.volume = _musicVolume * time / FadeTime;
                yield return null;
            }

            // Set exactly, because each loop exits on its last frame before FadeTime, short of the
            // target.
            _music.volume = _musicVolume;
            _fade = null;
        }

        private IEnumerator StopWhenDone(AudioSource source, float length)
        {
            yield return new WaitForSecondsRealtime(length);
            StopSound(source);
        }
    }
}
