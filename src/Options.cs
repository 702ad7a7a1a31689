/*
 * Drives an options window bound to the active player profile. Show snapshots the profile's
 * volume, fullscreen, cursor and tutorial values and loads them into the controls. Each change
 * handler then writes its value straight into the profile, re-sets the active profile by name and
 * applies the effect at once. Discard writes the snapshot back and closes, while Close reports a
 * tutorial change to TutorialChangeHandler only when the stored value differs from the snapshot.
 */
using System;
using GameCursor;
using Profile;
using Belmera.Common.Audio;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

public class Options : Window
{
    [SerializeField] private Window _tutorConfirmationsWindow;
    [SerializeField] private Slider _soundSlider;
    [SerializeField] private Slider _musicSlider;
    [SerializeField] private Toggle _fullscreenToggle;
    [SerializeField] private Toggle _tutorialToggle;
    [SerializeField] private Toggle _cursorToggle;

    /// <summary>
    /// Snapshot taken in Show, used by Discard to restore the profile and by Close and
    /// CloseWithEnabledTutor to detect a tutorial change.
    /// </summary>
    bool _initialFullscreen;
    bool _initialTutorial;
    bool _initialCursor;
    float _initialSound;
    float _initialMusic;

    /// <summary>
    /// Raised from Close with the toggle's state when the stored tutorial flag differs from the one
    /// seen at Show.
    /// </summary>
    public static Action<bool> TutorialChangeHandler;

    public override void Show()
    {
        base.Show();

        ValderaPlayerProfile profile = ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>();

        _initialMusic = profile.MusicVolume;
        _initialSound = profile.SoundVolume;
        _initialFullscreen = profile.Fullscreen;
        _initialCursor = profile.SystemCursor;
        // The tutorial flag is kept as a persistent resource count of 1 or 0, and any value above
        // float.Epsilon counts as on.
        _initialTutorial = (profile.GetPersistentResourceCount("tutorial") > float.Epsilon);

        _soundSlider.value = _initialSound;
        _musicSlider.value = _initialMusic;
        _fullscreenToggle.isOn = _initialFullscreen;
        _tutorialToggle.isOn = _initialTutorial;
        // The cursor toggle is inverted: on means the system cursor is off, matching how
        // OnCursorChange writes it back.
        _cursorToggle.isOn = !_initialCursor;
    }

    public void OnSoundChange(float value)
    {
        ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().SoundVolume = value;
        ProfileManager.Instance.SetActiveProfile<ValderaPlayerProfile>(ProfileManager.Instance
            .GetActiveProfile<ValderaPlayerProfile>().PlayerName);

        AudioManager.Instance.SetSoundVolume(value);
    }

    public void OnMusicChange(float value)
    {
        ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().MusicVolume = value;
        ProfileManager.Instance.SetActiveProfile<ValderaPlayerProfile>(ProfileManager.Instance
            .GetActiveProfile<ValderaPlayerProfile>().PlayerName);

        AudioManager.Instance.SetMusicVolume(value);
    }

    public void OnFullscreenChange()
    {
        // The comparison is made before the write, so setting the toggle to the value the profile
        // already holds, as Show does, skips the screen resize.
        bool change = (ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().Fullscreen != _fullscreenToggle.isOn);
        ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().Fullscreen = _fullscreenToggle.isOn;
        // As in the other handlers, the profile is re-set after the new value is written.
        ProfileManager.Instance.SetActiveProfile<ValderaPlayerProfile>(ProfileManager.Instance
            .GetActiveProfile<ValderaPlayerProfile>().PlayerName);
        if (!change) return;

        ScreensizeManager.Instance.CheckScreenSize();
    }

    public void OnTutorialChange()
    {
        ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().SavePersistentResourceCount("tutorial", _tutorialToggle.isOn ? 1f : 0f);
        ProfileManager.Instance.SetActiveProfile<ValderaPlayerProfile>(ProfileManager.Instance
            .GetActiveProfile<ValderaPlayerProfile>().PlayerName);
    }

    public void OnCursorChange()
    {
        ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().SystemCursor = !_cursorToggle.isOn;
        ProfileManager.Instance.SetActiveProfile<ValderaPlayerProfile>(ProfileManager.Instance
            .GetActiveProfile<ValderaPlayerProfile>().PlayerName);

        CursorManager.Instance.UpdateSystemCursor();
    }

    /// <summary>
    /// Clears only the profile's results; the snapshot and the controls are left as they are.
    /// </summary>
    public void ResetProfileProgress()
    {
        ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().ResetAllResults();
    }

    public void Discard()
    {
        ValderaPlayerProfile profile = ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>();
        profile.SoundVolume = _initialSound;
        profile.MusicVolume = _initialMusic;
        profile.SystemCursor = _initialCursor;
        profile.SavePersistentResourceCount("tutorial", _initialTutorial? 1f:0f);
        AudioManager.Instance.SetSoundVolume(_initialSound);
        AudioManager.Instance.SetMusicVolume(_initialMusic);
        CursorManager.Instance.UpdateSystemCursor();

        // The screen is reworked only when fullscreen actually differs from the snapshot, since
        // CheckScreenSize resets the resolution.
        if (_initialFullscreen != ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().Fullscreen)
        {
            profile.Fullscreen = _initialFullscreen;
            ScreensizeManager.Instance.CheckScreenSize();
        }

        ProfileManager.Instance.SetActiveProfile<ValderaPlayerProfile>(ProfileManager.Instance
            .GetActiveProfile<ValderaPlayerProfile>().PlayerName);

        // By now the stored tutorial flag equals the snapshot, so Close raises no tutorial event.
        Close();
    }

    public void CloseWithEnabledTutor()
    {
        // Turning the tutorial on from off shows the confirmation window instead of closing, when
        // one is assigned; otherwise the window closes directly.
        if (!_initialTutorial && _tutorialToggle.isOn)
        {
            if (_tutorConfirmationsWindow != null)
            {
                _tutorConfirmationsWindow.Show();
                return;
            }
        }

        Close();
    }

    public override void Close()
    {
        ValderaPlayerProfile profile = ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>();
        bool closeTutorial = (profile.GetPersistentResourceCount("tutorial") > float.Epsilon);
        if (_initialTutorial != closeTutorial) TutorialChangeHandler?.Invoke(_tutorialToggle.isOn);

        base.Close();
    }
}
