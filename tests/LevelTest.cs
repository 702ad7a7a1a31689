using System;
using Belmera.Common.Audio;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Belmera.Game.Resources;
using Level;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level scene as its scene file holds it: the main camera, the scene switcher (default scene
/// "Map") and a ValderaLevel whose config asks for 5 wood, has a gold bonus trigger, star times
/// 100/150/200 seconds and the level-won end trigger; each test adds its own UI objects.
/// </summary>
public abstract class LevelTest : LevelSceneTest
{
    protected readonly Resource Wood;
    protected readonly Resource Gold;
    protected readonly ValderaLevelConfig Config;

    protected LevelTest()
    {
        Wood = Asset<Resource>("Wood");
        Gold = Asset<Resource>("Gold");
        Config = LevelConfig(Goal(Wood, 5, "lgw"), new[] {Goal(Gold, 1, "lgg")}, ("_levelPrefixKey", "level"),
            ("_levelNum", "3"), ("_threeStarsTime", 100f), ("_twoStarsTime", 150f), ("_oneStarTime", 200f));
        Host.RegisterScene("Map", () => { });
        Host.RegisterScene("Main", () => { });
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
        StartLevelScene(Config, () =>
        {
            Profile.GameMode = gameMode;
            Create<SceneSwitcher>("Switcher", ("_defaultScene", "Map"));
            build?.Invoke();
        }, scene, profile, editor);
    }

    /// <summary>
    /// Starts the level, plays it for the given level seconds and collects the wood that wins it.
    /// </summary>
    protected void Win(int gameMode, float seconds, Action build = null, string scene = "Level 3", string profile = "")
    {
        StartLevel(gameMode, build, scene, profile);
        Host.Run(1f + seconds);
        Give(Wood, 5);
    }

    protected static LevelResult Result(string scene = "Level 3") => Profile.GetLevelResult(scene);

    protected static Image Image(string name) => Create<Image>(name);
}
