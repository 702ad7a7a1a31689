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
        return ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>();
    }

    /// <summary>
    /// Registers a scene whose build first activates the named profile, then starts the player on
    /// it in editor mode.
    /// </summary>
    protected static void StartScene(string sceneName, Action build, string profileName = "")
    {
        Host.RegisterScene(sceneName, () =>
        {
            ActivateProfile(profileName);
            build();
        });
        Host.Start(sceneName);
    }

    /// <summary>
    /// A new object with the component, its serialized fields set as a scene file would.
    /// </summary>
    protected static T Create<T>(string name, params (string field, object value)[] fields) where T : Component
    {
        var gameObject = new GameObject(name);
        var component = gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
        foreach (var (field, value) in fields)
        {
            Host.SetField(component, field, value);
        }

        return component;
    }
}
