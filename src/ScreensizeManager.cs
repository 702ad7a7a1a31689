/*
 * Manages the game window through user32 calls and Unity's Screen API. Init opens a lock file in
 * the profiles folder with no sharing and quits if it cannot, then runs the screen check and
 * switches to the Splash scene. The check reads fullscreen from the active profile, clamps the
 * monitor's aspect ratio to between 4:3 and 16:9 and sets the resolution. In windowed mode it
 * centres the window found by windowName, which SetWindowTitle keeps in step with the title.
 */
using System.Collections;
using System.Runtime.InteropServices;
using Profile;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Belmera.Utils.Singleton;
using UnityEngine;

public class ScreensizeManager : ApplicationSingleton<ScreensizeManager>
{
    private static int windowWidth;
    private static int windowHeight;
    private static string windowName;

    /// <summary>
    /// Both ratios start at 4:3 and are rewritten by every screen check; in windowed mode the two
    /// end up equal.
    /// </summary>
    public static float FactAspectRatio = (float) 4 / 3;
    public static float TargetAspectRatio = (float) 4 / 3;

    [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
    static extern bool SetWindowPos(System.IntPtr hwnd, int
        hWndInsertAfter, int x, int Y, int cx, int cy, int wFlags);

    [DllImport("user32.dll")]
    public static extern System.IntPtr FindWindow(string className, string windowName);

    [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    public static extern bool SetWindowText(System.IntPtr hwnd, System.String lpString);

    private static System.IO.Stream _stream;

    public void CheckScreenSize()
    {
        StartCoroutine(DoCheckScreenSize());
    }

    public static void SetPosition(int x, int y, int resX = 0, int resY = 0)
    {
        System.IntPtr active_window = FindWindow(null, windowName);

        // The centring call passes zero sizes and so takes flag value 1.
        SetWindowPos(active_window, 0, x, y, resX, resY, resX * resY != 0 ? 0 : 1);
    }

    public static void SetWindowTitle(string title)
    {
        System.IntPtr active_window = FindWindow(null, windowName);
        SetWindowText(active_window, title);
        windowName = title;
    }

    IEnumerator DoCheckScreenSize(bool next = false)
    {
        WaitForSecondsRealtime wait = new WaitForSecondsRealtime(0.1f);
        ValderaPlayerProfile profile = ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>();
        Screen.SetResolution(1024, 768, false);
        yield return wait;
        Screen.SetResolution(1920, 1080, true);
        yield return wait;
        if (profile.Fullscreen)
        {
            Screen.fullScreen = true;
            Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
            FactAspectRatio = (float) UnityEngine.Screen.currentResolution.width /
                              UnityEngine.Screen.currentResolution.height;
            // On a 2560 by 1080 monitor the ratio 2.37 clamps to 1.78, giving a 1920 by 1080
            // window.
            TargetAspectRatio = Mathf.Clamp(FactAspectRatio, 4f / 3f, 16f / 9f);
            UnityEngine.Screen.SetResolution(
                (int) (UnityEngine.Screen.currentResolution.height * TargetAspectRatio),
                UnityEngine.Screen.currentResolution.height, FullScreenMode.FullScreenWindow);
        }
        else
        {
            Screen.fullScreen = false;
            Screen.fullScreenMode = FullScreenMode.Windowed;

            // The window leaves 200 pixels of screen height free, up to a height of 768, so a 1920
            // by 1080 screen gives a 1365 by 768 window.
            windowHeight = Mathf.Min(768, UnityEngine.Screen.currentResolution.height - 200);
            FactAspectRatio = (float) UnityEngine.Screen.currentResolution.width /
                              UnityEngine.Screen.currentResolution.height;
            TargetAspectRatio = Mathf.Clamp(FactAspectRatio, 4f / 3f, 16f / 9f);
            FactAspectRatio = TargetAspectRatio;
            windowWidth = (int) (windowHeight * TargetAspectRatio);

            Screen.SetResolution(windowWidth, windowHeight, FullScreenMode.Windowed);
        }

        yield return wait;

        if (!ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().Fullscreen)
        {
            // Centres the window using the size computed above, so a 1365 by 768 window on a 1920
            // by 1080 screen is placed at 277, 156.
            SetPosition((Screen.currentResolution.width - windowWidth) / 2,
                (Screen.currentResolution.height - windowHeight) / 2, 0, 0);
        }

        if (next)
            SceneSwitcher.Instance.SwitchScene("Splash");
    }

    protected override void Init()
    {
        string path = System.IO.Path.Combine(ProfileManager.ProfilesPath, "unique.tmp");
        try
        {
            // FileShare.None makes the open throw while another process holds the file, and the
            // catch then quits.
            _stream = System.IO.File.Open(path,
                System.IO.FileMode.OpenOrCreate,
                System.IO.FileAccess.ReadWrite, System.IO.FileShare.None);
            if (!_stream.CanWrite)
            {
                Application.Quit();
            }
        }
        catch (System.Exception)
        {
            Application.Quit();
        }

        Profile.ValderaPlayerProfile.Initialize();
        windowName = Application.productName;
        StartCoroutine(DoCheckScreenSize(true));
    }

    protected override void OnDestroy()
    {
        _stream?.Close();
    }
}
