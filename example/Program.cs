/*
 * Builds a Boot scene by hand, wiring a Preloader overlay, a ScreensizeManager and a
 * SceneSwitcher, then starts Boot and waits for the Splash scene with the overlay text visible. It
 * then prints the profile, lock-file, screen and scene state, plus every error Host collected. The
 * exit code is 0 only when that wait succeeded and no error was recorded.
 */
using System;
using System.IO;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Plays the game's first scene as the player does, then prints what the game did.
GameObject text = null;
Host.RegisterScene("Boot", () =>
{
    // The loading overlay and its text share one root, which the preloader keeps across loads.
    var loading = new GameObject("Loading");
    var overlay = new GameObject("Preloader");
    overlay.transform.SetParent(loading.transform);
    var progress = new GameObject("Progress").AddComponent<Image>();
    progress.transform.SetParent(overlay.transform);
    text = new GameObject("Text");
    text.transform.SetParent(loading.transform);
    // The text starts hidden, so the wait below can only succeed once something shows it again;
    // the preloader is handed this object as _text.
    text.SetActive(false);
    var preloader = overlay.AddComponent<Preloader>();
    // Fills the preloader's private _progress and _text fields by name, since nothing else sets
    // them here.
    Host.SetField(preloader, "_progress", progress);
    Host.SetField(preloader, "_text", text);

    new GameObject("ScreensizeManager").AddComponent<ScreensizeManager>();
    Host.SetField(new GameObject("SceneSwitcher").AddComponent<SceneSwitcher>(), "_defaultScene", "Map");
});
Host.RegisterScene("Splash", () => { });

Host.Start("Boot", false);
// Both parts must hold at the same check; 10f is the limit given to RunUntil, and a false result
// prints "not finished" and gives exit code 1.
bool booted = Host.RunUntil(() => SceneManager.GetActiveScene().name == "Splash" && text.activeSelf, 10f);

Console.WriteLine("Profiles folder:   " + ProfileManager.ProfilesPath);
Console.WriteLine("Active profile:    \"" + ProfileManager.Instance.ActiveProfileName + "\"");
Console.WriteLine("Lock file exists:  " + File.Exists(Path.Combine(ProfileManager.ProfilesPath, "unique.tmp")));
Console.WriteLine("Screen:            " + Screen.width + " x " + Screen.height + ", " + Screen.fullScreenMode);
Console.WriteLine("Active scene:      " + SceneManager.GetActiveScene().name);
Console.WriteLine("Loading overlay:   " + (booted ? "finished, its text shown" : "not finished"));
foreach (string error in Host.Errors)
{
    Console.WriteLine("Error: " + error);
}

return booted && Host.Errors.Count == 0 ? 0 : 1;
