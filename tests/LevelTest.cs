using System;
using Belmera.Common.Audio;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Level;
using Level.Dialogs;
using Profile;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level scene as its scene file holds it: the main camera, the scene switcher (default scene
/// "Map") and a ValderaLevel whose config asks for 5 wood, has a gold bonus trigger, star times
/// 100/150/200 seconds and the level-won end trigger; each test adds its own UI objects.
/// </summary>
public abstract class LevelTest : GameTest
{
    protected readonly Resource Wood;
    protected readonly Resource Gold;
    protected readonly ValderaLevelConfig Config;

    protected LevelTest()
    {
        Wood = Asset<Resource>("Wood");
        Gold = Asset<Resource>("Gold");
        Config = Asset<ValderaLevelConfig>("Config", ("_levelPrefixKey", "level"), ("_levelNum", "3"),
            ("_threeStarsTime", 100f), ("_twoStarsTime", 150f), ("_oneStarTime", 200f),
            ("_winConditions", new[] {Goal(Wood, 5, "lgw")}), ("_bonusTaskTrigger", new[] {Goal(Gold, 1, "lgg")}),
            ("_dialogs", new Dialog[0]), ("_tutorials", new Level.Tutorial.Tutorial[0]),
            ("_levelEndTrigger", Asset<LevelWonTrigger>("Won")));
        Host.RegisterScene("Map", () => { });
        Host.RegisterScene("Main", () => { });
    }

    protected static T Asset<T>(string name, params (string field, object value)[] fields) where T : ScriptableObject
    {
        var asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        foreach (var (field, value) in fields)
        {
            Host.SetField(asset, field, value);
        }

        return asset;
    }

    protected static LevelGoal Goal(Resource resource, int count, string description)
    {
        return Asset<LevelGoal>(resource.name + "Goal", ("_resource", resource), ("_neededCount", count),
            ("_goalDescription", description));
    }

    /// <summary>
    /// A sound lasting a second, so the object playing it can be seen under the audio manager.
    /// </summary>
    protected static AudioData Sound(string name, bool loop = false)
    {
        return Asset<AudioData>(name, ("_clip", AudioClip.Create(name, 44100, 1, 44100, false)), ("_loop", loop));
    }

    protected static bool IsPlaying(string sound)
    {
        return Array.Exists(AudioManager.Instance.GetComponentsInChildren<AudioSource>(), s => s.name == sound);
    }

    /// <summary>
    /// Starts the scene with the level on the named profile in the given game mode; build adds the
    /// test's objects. With editor false the player runs outside the editor.
    /// </summary>
    protected void StartLevel(int gameMode, Action build = null, string scene = "Level 3", string profile = "",
        bool editor = true)
    {
        Host.RegisterScene(scene, () =>
        {
            ActivateProfile(profile).GameMode = gameMode;
            Create<Camera>("Camera").gameObject.tag = "MainCamera";
            Create<SceneSwitcher>("Switcher", ("_defaultScene", "Map"));
            Create<ValderaLevel>("Level", ("_levelConfig", Config));
            build?.Invoke();
        });
        Host.Start(scene, editor);
    }

    /// <summary>
    /// Starts the level, plays it for the given level seconds and collects the wood that wins it.
    /// </summary>
    protected void Win(int gameMode, float seconds, Action build = null, string scene = "Level 3", string profile = "")
    {
        StartLevel(gameMode, build, scene, profile);
        Host.Run(1f + seconds);
        Collect(Wood, 5);
    }

    protected static void Collect(Resource resource, float count)
    {
        Belmera.Game.Level.Level.Instance.ModifyResourceCount(new ResourceValue {Resource = resource, Count = count});
    }

    protected static ValderaPlayerProfile Profile => ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>();

    protected static LevelResult Result(string scene = "Level 3") => Profile.GetLevelResult(scene);

    protected static bool Shown(Window window) => Host.GetField<GameObject>(window, "_window").activeSelf;

    /// <summary>
    /// A window whose panel child starts hidden.
    /// </summary>
    protected static T Window<T>(string name, params (string field, object value)[] fields) where T : Window
    {
        var panel = new GameObject(name + " panel");
        panel.SetActive(false);
        var window = Create<T>(name, fields);
        panel.transform.SetParent(window.transform, false);
        Host.SetField(window, "_window", panel);
        return window;
    }

    protected static Image Image(string name) => Create<Image>(name);
}
