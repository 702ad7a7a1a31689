/*
 * Checks the in-level UI: the star timer and its markers and sounds, the pause menu opened by
 * losing focus, the briefing window, the level number text, and collecting hidden objects.
 * BuildTimer builds a LevelTimer with a 200-high progress bar, a particle marker on a 300-high
 * strip and an inactive star template. BuildMenu adds a LevelMenu with an options window on top of
 * the timer. Tests run with 0.1 s frames and read marker animation states and audio sources to
 * follow the timer. The time-is-up warning is found by name among the AudioManager's children.
 */
using System;
using System.Linq;
using Belmera.Game.Resources;
using Belmera.Utils.Cache;
using Level;
using Profile;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelUiTests : LevelTest
{
    private LevelTimer _timer;
    private UnityEngine.UI.Image _fill;
    private RectTransform _bar;
    private RectTransform _particles;
    private LevelMenu _menu;
    private Window _options;

    private static TextMeshProUGUI Text(string name) => Create<TextMeshProUGUI>(name);

    /// <summary>
    /// The star template is kept inactive, and the timer places copies of it on the bar as
    /// time-limit markers.
    /// </summary>
    private void BuildTimer()
    {
        var star = new GameObject("Star", typeof(RectTransform), typeof(Animator), typeof(CachablePrefab));
        star.SetActive(false);
        _fill = Image("Bar");
        _bar = (RectTransform) _fill.transform;
        _bar.sizeDelta = new Vector2(20f, 200f);
        var strip = Image("Strip");
        ((RectTransform) strip.transform).sizeDelta = new Vector2(10f, 300f);
        _particles = (RectTransform) new GameObject("Particles", typeof(RectTransform)).transform;
        // The particles sit inside the strip rather than the bar, so their position is measured
        // against the 300-high strip.
        _particles.SetParent(strip.transform, false);
        _timer = Create<LevelTimer>("Timer", ("_progressBar", _fill), ("_particles", _particles), ("_starPrefab", star),
            ("currentTime", Text("Time")), ("threeStarTime", Text("Three")), ("twoStarTime", Text("Two")),
            ("oneStarTime", Text("One")), ("_timeIsUpSound", Sound("TimeIsUp", true)), ("_starOffSound", Sound("StarOff")));
    }

    private void BuildMenu()
    {
        BuildTimer();
        _options = Window<Window>("Options");
        _menu = Window<LevelMenu>("LevelMenu", ("_optionsWindow", _options));
    }

    /// <summary>
    /// Every child of the bar is a star marker, listed in child order.
    /// </summary>
    private Transform[] Markers => Enumerable.Range(0, _bar.childCount).Select(_bar.GetChild).ToArray();

    private static string State(Transform marker) => Host.GetField<string>(marker.GetComponent<Animator>(), "_currentState");

    /// <summary>
    /// Single throws unless the AudioManager has exactly one child source named "TimeIsUp".
    /// </summary>
    private static AudioSource Warning =>
        Belmera.Common.Audio.AudioManager.Instance.GetComponentsInChildren<AudioSource>().Single(s => s.name == "TimeIsUp");

    [Fact]
    public void TimerDropsEachStarMarkerAsItsTimePassesWithWarningAndSound()
    {
        Host.FrameTime = 0.1f;
        StartLevel(GameMode.Normal, BuildTimer);

        // On Normal the markers sit at 100, 50 and 0 on the bar, and the one at 0 is inactive.
        Assert.Equal(new[] {100f, 50f, 0f}, Markers.Select(m => m.localPosition.y));
        Assert.Equal(new[] {true, true, false}, Markers.Select(m => m.gameObject.activeSelf));

        // One second of start delay plus 75 s of play. The fill is then about 0.625, the warning
        // sound is playing, and the first marker has no animation yet.
        Host.Run(1f + 75f);
        Assert.InRange(_fill.fillAmount, 0.62f, 0.63f);
        Assert.InRange(_particles.anchoredPosition.y, -38f, -37f);
        Assert.True(IsPlaying("TimeIsUp"));
        // Mute and UnMute are applied straight to the warning source.
        _timer.Mute();
        Assert.True(Warning.mute);
        _timer.UnMute();
        Assert.False(Warning.mute);
        Assert.Null(State(Markers[0]));

        // At 101 s the first marker plays "Disappear", "StarOff" sounds and the warning stops. The
        // second marker is untouched.
        Host.Run(26f);
        Assert.Equal("Disappear", State(Markers[0]));
        Assert.Null(State(Markers[1]));
        Assert.True(IsPlaying("StarOff"));
        Assert.False(IsPlaying("TimeIsUp"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TimerHidesInEasyModeAndMainScenesAndRebuildsWhenTheDifficultyChanges()
    {
        Host.FrameTime = 0.1f;
        // The timer deactivates itself in the "Main" scene and in Easy mode.
        StartLevel(GameMode.Normal, BuildTimer, "Main");
        Assert.False(_timer.gameObject.activeSelf);

        StartLevel(GameMode.Easy, BuildTimer);
        Assert.False(_timer.gameObject.activeSelf);

        // Switching to Hard and calling OnDifficultyChange shows the timer again with a single
        // marker at 110.
        Profile.GameMode = GameMode.Hard;
        _timer.OnDifficultyChange();
        Assert.True(_timer.gameObject.activeSelf);
        Assert.Equal(new[] {110f}, Markers.Select(m => m.localPosition.y));
        // On Hard the warning plays by 65 s of play, and 26 s later the marker has disappeared and
        // the warning has stopped.
        Host.Run(1f + 65f);
        Assert.True(IsPlaying("TimeIsUp"));
        Host.Run(26f);
        Assert.Equal("Disappear", State(Markers[0]));
        Assert.False(IsPlaying("TimeIsUp"));

        Profile.GameMode = GameMode.Normal;
        _timer.OnDifficultyChange();
        Host.RunFrame();
        // Back on Normal the three markers are rebuilt at 100, 50 and 0. The filter leaves out the
        // Hard marker, which is already in "Disappear".
        Assert.Equal(new[] {100f, 50f, 0f}, Markers.Where(m => State(m) == null).Select(m => m.localPosition.y));
    }

    [Fact]
    public void LosingFocusOpensThePauseMenuWhichPausesAndMutesUntilItCloses()
    {
        Host.FrameTime = 0.1f;
        // With editor set to false, losing focus opens the pause menu. The next test shows it does
        // not in the default setup.
        StartLevel(GameMode.Normal, BuildMenu, editor: false);
        var level = Belmera.Game.Level.Level.Instance;
        Host.Run(1f + 75f);

        // Losing focus shows the menu, pauses the level, sets timeScale and listener volume to 0
        // and mutes the warning. The clock stays frozen for 5 s.
        Host.Focus(false);
        Assert.True(Shown(_menu));
        Assert.True(level.Paused);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Warning.mute);
        var time = level.CurrentLevelTime;
        Host.Run(5f);
        Assert.Equal(time, level.CurrentLevelTime);

        // Options opens over the menu. Closing the menu then undoes every pause effect and hides
        // the BlackRect overlay.
        _menu.Options();
        Assert.True(Shown(_options));
        _options.Close();
        _menu.Close();
        Assert.False(Shown(_menu));
        Assert.False(level.Paused);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);
        Assert.False(Warning.mute);
        Assert.False(BlackRect.Instance.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PauseMenuRestartsSkipsOrLeavesTheLevelAtFullVolume()
    {
        StartLevel(GameMode.Normal, BuildMenu);
        // Here losing focus does not open the menu, so it is shown directly.
        Host.Focus(false);
        Assert.False(Shown(_menu));

        var level = Belmera.Game.Level.Level.Instance;
        _menu.Show();
        // Restart reloads "Level 3" as a new Level instance that starts unpaused, at full time
        // scale and volume.
        _menu.Restart();
        Assert.True(Host.RunUntil(() => Belmera.Game.Level.Level.Instance != null && Belmera.Game.Level.Level.Instance != level, 1f));
        Assert.Equal("Level 3", SceneManager.GetActiveScene().name);
        Assert.False(Belmera.Game.Level.Level.Instance.Paused);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);

        // Each exit is paired with the scene it must load. After every exit volume and time scale
        // are back at 1.
        var leaves = new (Action leave, string scene)[] {(_menu.NextLevel, "Map"), (() => _menu.ToMap(), "Map"), (() => _menu.ToMainMenu(), "Main")};
        foreach (var (leave, scene) in leaves)
        {
            StartLevel(GameMode.Normal, BuildMenu);
            _menu.Show();
            leave();
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == scene, 1f));
            Assert.Equal(1f, AudioListener.volume);
            Assert.Equal(1f, Time.timeScale);
        }

        // After these exits, including NextLevel, the level result is marked complete.
        Assert.True(Result().Complete);
    }

    [Fact]
    public void BriefingOpensAfterOneAndAHalfRealSecondsWithTheGoalsTitleAndLevelNumber()
    {
        BriefingGoal[] goals = null;
        BriefingGoal bonus = null;
        Briefing briefing = null;
        TextMeshProUGUI title = null, prefix = null, number = null;
        // Builds one inactive briefing row with its own icon and text. The briefing turns on only
        // the rows it uses.
        BriefingGoal Row(string name)
        {
            var row = Create<BriefingGoal>(name, ("image", Image(name + " icon")), ("text", Text(name + " text")));
            row.gameObject.SetActive(false);
            return row;
        }

        StartLevel(GameMode.Normal, () =>
        {
            goals = new[] {Row("Goal 1"), Row("Goal 2")};
            bonus = Row("Bonus");
            title = Text("Title");
            briefing = Window<Briefing>("Briefing", ("title", title), ("goals", goals), ("goalBonus", bonus));
            Create<LevelNumberText>("Number", ("_prefix", prefix = Text("Prefix")), ("_number", number = Text("Num")));
        });
        // The level is paused before the briefing opens, so the window can only appear on time if
        // its delay runs on unscaled time.
        Belmera.Game.Level.Level.Instance.Paused = true;
        Give(Wood, 2);

        // The briefing is still hidden at 1.4 s and shown by 1.6 s, with the BlackRect overlay
        // behind it.
        Host.Run(1.4f);
        Assert.False(Shown(briefing));
        Host.Run(0.2f);
        Assert.True(Shown(briefing));
        Assert.True(BlackRect.Instance.gameObject.activeSelf);
        Assert.Equal("Level 3", title.text);
        // The goal text holds the count given so far, 2 of 5, with non-breaking spaces around the
        // slash.
        Assert.Equal("Collect wood. (2\u00A0/\u00A05)", Host.GetField<TextMeshProUGUI>(goals[0], "text").text);
        // The level has one win goal, so the second row stays hidden.
        Assert.False(goals[1].gameObject.activeSelf);
        Assert.Equal("Collect gold.", Host.GetField<TextMeshProUGUI>(bonus, "text").text);
        Assert.Equal(("Level", "3"), (prefix.text, number.text));

        var closed = 0;
        // The static close handler runs once on Close. It is reset right away so later tests do
        // not call it.
        Briefing.BriefingCloseHandler = () => closed++;
        briefing.Close();
        Briefing.BriefingCloseHandler = null;
        Assert.Equal(1, closed);
        Assert.False(Shown(briefing));
        Assert.False(BlackRect.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void HiddenObjectIsCollectedByAClickAfterTheStartAndTheWindowSlidesInWithTheCount()
    {
        // Three persistent gems. The object picks which of them a find is stored in.
        var gems = new[] {1, 2, 3}.Select(n => Asset<Resource>("Gem" + n, ("_persistent", true))).ToArray();
        MetaObject gem = null, other = null;
        RectTransform window = null;
        TextMeshProUGUI count = null;
        void Build()
        {
            // Gem1 is already owned when the level is built.
            Profile.SavePersistentResourceCount("Gem1", 1);
            gem = Create<MetaObject>("Gem", ("resourceName", "Gem"), ("metaResources", gems), ("particles", new GameObject("Sparks")));
            other = Create<MetaObject>("Other", ("resourceName", "Gem"), ("metaResources", gems));
            count = Text("Count");
            var found = Create<HiddenObjectWindow>("Found", ("countText", count));
            window = found.gameObject.AddComponent<RectTransform>();
            window.anchoredPosition = new Vector2(200f, 0f);
        }

        StartLevel(GameMode.Normal, Build);
        // A click before the one-second start delay collects nothing: the object survives and Gem3
        // stays 0.
        Host.MouseDownOn(gem.gameObject);
        Host.RunFrame();
        Assert.True(gem != null);
        Assert.Equal(0f, Profile.GetPersistentResourceCount("Gem3"));

        Host.Run(1f);
        Host.MouseDownOn(gem.gameObject);
        // After the start one click stores the find in Gem3, and the window shows two found of 50.
        Assert.Equal(1f, Profile.GetPersistentResourceCount("Gem3"));
        Assert.Equal("2/50", count.text);
        // Two objects whose names begin with "Sparks": the template given as particles and the
        // copy spawned by the find.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("Sparks")));
        Host.Run(1.5f);
        // After 1.5 s the collected object is destroyed and the window has slid in to x 0 or less.
        Assert.True(gem == null);
        Assert.True(window.anchoredPosition.x <= 0f);
        // A find while the window slides out brings it back, then it hides again.
        Host.Run(1.5f);
        // The second object is found after three seconds, once the window is already moving back
        // out.
        Host.MouseDownOn(other.gameObject);
        Host.Run(4f);
        // Four seconds later the window has returned to its start at x 200 or more.
        Assert.True(window.anchoredPosition.x >= 200f);

        // Reloading the level removes the already-found gem by the first frame.
        StartLevel(GameMode.Normal, Build);
        Host.RunFrame();
        Assert.True(gem == null);
        Assert.Empty(Host.Errors);
    }
}
