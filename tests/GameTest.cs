using System;
using System.IO;
using System.Reflection;
using Belmera.Common;
using Belmera.Common.Profiles;
using Profile;
using UnityEngine;

/// <summary>
/// Each test starts from a reset engine, with the profiles and the Documents folder in a
/// temporary folder of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Folder;

    protected GameTest()
    {
        Host.Reset();
        Folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Folder);
        ProfileManager.ProfilesPath = Folder;
        ProfileManager.CurrentProfileCorrupted = false;
        Environment.SetEnvironmentVariable("HOME", Folder);
        Cheats.Enabled = false;
        // Initialize would point the profiles at the machine's shared folder; tests keep theirs.
        SetProfilesInitialized(true);
    }

    public void Dispose()
    {
        Host.Reset();
        Directory.Delete(Folder, true);
    }

    protected static void SetProfilesInitialized(bool initialized)
    {
        typeof(ValderaPlayerProfile).GetField("_initialized", BindingFlags.NonPublic | BindingFlags.Static)
            .SetValue(null, initialized);
    }

    /// <summary>
    /// Activates the named profile (made if new) and returns it.
    /// </summary>
    protected static ValderaPlayerProfile ActivateProfile(string name = "")
    {
        ProfileManager.Instance.SetActiveProfile<ValderaPlayerProfile>(name);
        return Profile;
    }

    protected static ValderaPlayerProfile Profile => ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>();

    /// <summary>
    /// Registers a scene whose build first activates the named profile, then starts the player on
    /// it, in editor mode unless editor is false.
    /// </summary>
    protected static void StartScene(string sceneName, Action build, string profileName = "", bool editor = true)
    {
        Host.RegisterScene(sceneName, () =>
        {
            ActivateProfile(profileName);
            build();
        });
        Host.Start(sceneName, editor);
    }

    /// <summary>
    /// A new object with the component, its serialized fields set as a scene file would.
    /// </summary>
    protected static T Create<T>(string name, params (string field, object value)[] fields) where T : Component
    {
        var gameObject = new GameObject(name);
        var component = gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
        Set(component, fields);
        return component;
    }

    /// <summary>
    /// A new asset, its serialized fields set as its asset file would.
    /// </summary>
    protected static T Asset<T>(string name, params (string field, object value)[] fields) where T : ScriptableObject
    {
        var asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        Set(asset, fields);
        return asset;
    }

    /// <summary>
    /// Sets the fields of an object, a component, an asset or a serialized class.
    /// </summary>
    protected static void Set(object target, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
        {
            Host.SetField(target, field, value);
        }
    }

    protected static void MainCamera() => Create<Camera>("Camera").tag = "MainCamera";

    /// <summary>
    /// A window whose panel child starts hidden.
    /// </summary>
    protected static T Window<T>(string name, params (string field, object value)[] fields) where T : Window
    {
        var window = Create<T>(name, fields);
        var panel = new GameObject(name + " panel");
        panel.transform.SetParent(window.transform);
        panel.SetActive(false);
        Host.SetField(window, "_window", panel);
        return window;
    }

    protected static bool Shown(Window window) => Host.GetField<GameObject>(window, "_window").activeSelf;
}
