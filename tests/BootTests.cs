/*
 * Tests the boot scene: starting at "Boot" points the profiles at a folder under the common
 * application data, creates a lock file, sets a 1365x768 window and loads Splash while a preloader
 * bar fills. A second test holds that lock file open with no sharing and expects the game to quit,
 * and a third checks the screen size rules for fullscreen and windowed play on different displays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Belmera.Common.Profiles;
using Profile;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests : MenuTest
{
    [Fact]
    public void TheFirstSceneSetsUpProfilesLockAndScreenThenLoadsSplashUnderTheOverlay()
    {
        // With the test's profile live, the game points the profiles at the shared folder but
        // writes nothing there.
        SetProfilesInitialized(false);
        // The profile is activated before the boot scene's own code runs.
        RegisterBoot(before: () => ActivateProfile());
        Host.Start("Boot");
        var progress = Host.GetField<Image>(Preloader.Instance, "_progress");
        var fills = new List<float>();

        // Samples the bar's fill once per frame until the loading text shows, so the values in
        // between can be checked afterwards.
        Assert.True(Host.RunUntil(() =>
        {
            fills.Add(progress.fillAmount);
            return LoadingText.activeSelf;
        }));

        var profiles = ProfileManager.ProfilesPath;
        Assert.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), profiles);
        Assert.Equal("CE", Path.GetFileName(profiles));
        // The single-instance lock file lives in the test's Folder and must exist once boot has
        // run.
        Assert.True(File.Exists(Path.Combine(Folder, "unique.tmp")));
        Assert.Equal((1365, 768, FullScreenMode.Windowed), (Screen.width, Screen.height, Screen.fullScreenMode));
        Assert.Equal("Splash", SceneManager.GetActiveScene().name);
        // The load fills the bar up to half, then a timed fill completes it.
        Assert.Contains(fills, fill => fill > 0.4f && fill < 0.5f);
        Assert.Equal((1f, false), (progress.fillAmount, Preloader.Instance.gameObject.activeSelf));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ASecondCopyQuitsWhileTheFirstHoldsTheLock()
    {
        // Opened with FileShare.None and kept open by the using declaration until the test ends,
        // so the game cannot open the lock file itself.
        using var firstCopy = File.Open(Path.Combine(Folder, "unique.tmp"), FileMode.OpenOrCreate,
            FileAccess.ReadWrite, FileShare.None);
        RegisterBoot(before: () => ActivateProfile());

        Host.Start("Boot");

        Assert.True(Host.HasQuit);
    }

    [Fact]
    public void FullscreenTakesTheDisplayHeightAndAWindowAtMost768WithTheAspectClamped()
    {
        Host.SetDisplay(2560, 1080);
        // On a 2560x1080 display fullscreen keeps the height 1080 and clamps the aspect to 16:9,
        // giving a width of 1080 × 16 / 9 = 1920.
        Boot(null, before: () => ActivateProfile().Fullscreen = true);
        Assert.Equal((1920, 1080, FullScreenMode.FullScreenWindow), (Screen.width, Screen.height, Screen.fullScreenMode));

        Host.SetDisplay(1280, 1024);
        ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().Fullscreen = false;
        ScreensizeManager.Instance.CheckScreenSize();
        // Half a second lets the windowed size take effect before it is checked.
        Host.Run(0.5f);

        // On 1280x1024 the window height is capped at 768, and the display's 1.25 aspect is raised
        // to 4:3, so the width is 768 × 4 / 3 = 1024.
        Assert.Equal((1024, 768, FullScreenMode.Windowed), (Screen.width, Screen.height, Screen.fullScreenMode));
        // The window was centred through user32 without an error.
        Assert.Empty(Host.Errors);
    }
}
