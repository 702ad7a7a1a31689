/*
 * Checks level flow: the start delay, the level clock, win conditions, star grades per game mode,
 * result records, and puzzle-piece rewards shown in the win menu. The constructor creates six
 * persistent puzzle groups of three pieces and a locker each. BuildWinMenu builds a WinMenu with
 * three star images and two reward icons and attaches a PuzzleReward over those groups. Tests pass
 * BuildWinMenu as setup to StartLevel or Win. They drive the level with Give and Host.Run, then
 * read the outcome through Result() and Profile.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Level;
using Profile;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : LevelTest
{
    /// <summary>
    /// Group g holds pieces "Piece{g}0" to "Piece{g}2" and "Locker{g}". All are persistent, so
    /// their counts live in the profile and can be read by name.
    /// </summary>
    private readonly List<PuzzleGroup> _puzzles = new List<PuzzleGroup>();
    private WinMenu _winMenu;
    private Image[] _stars;
    private GameObject _puzzleIcon;
    private GameObject _noPuzzleIcon;

    public LevelTests()
    {
        for (var group = 0; group < 6; group++)
        {
            var pieces = new List<Resource>();
            for (var piece = 0; piece < 3; piece++)
            {
                pieces.Add(Asset<Resource>($"Piece{group}{piece}", ("_persistent", true)));
            }

            _puzzles.Add(new PuzzleGroup {lockerResource = Asset<Resource>($"Locker{group}", ("_persistent", true)), puzzles = pieces});
        }
    }

    /// <summary>
    /// Builds the win menu with its win sound, Animator, star images, two reward icons and a
    /// PuzzleReward over the six groups.
    /// </summary>
    private void BuildWinMenu()
    {
        _winMenu = Window<WinMenu>("WinMenu", ("_winSound", Sound("Win")));
        _winMenu.gameObject.AddComponent<Animator>();
        _stars = new[] {Image("Star1"), Image("Star2"), Image("Star3")};
        Host.SetField(_winMenu, "_star1", _stars[0]);
        Host.SetField(_winMenu, "_star2", _stars[1]);
        Host.SetField(_winMenu, "_star3", _stars[2]);
        _puzzleIcon = new GameObject("Puzzle");
        // Both icons start inactive, so the checks can tell which one the reward turned on, or
        // that it turned on neither.
        _puzzleIcon.SetActive(false);
        _noPuzzleIcon = new GameObject("No puzzle");
        _noPuzzleIcon.SetActive(false);
        var reward = _winMenu.gameObject.AddComponent<PuzzleReward>();
        reward.puzzles = _puzzles;
        Host.SetField(reward, "puzzleIcon", _puzzleIcon);
        Host.SetField(reward, "notPuzzleIcon", _noPuzzleIcon);
    }

    [Fact]
    public void LevelStartsAfterASecondAndItsWinShowsAndRecordsTheStars()
    {
        // Counts LevelStart events, so the test can show the start happens once, between 0.9 s and
        // 1.1 s after loading.
        StartLevel(GameMode.Normal, BuildWinMenu);
        var level = Belmera.Game.Level.Level.Instance;
        var starts = 0;
        EventManager.Instance.AddEventListener<LevelEvent>(e => starts += e.EventSubtype == LevelEventType.LevelStart ? 1 : 0);

        Assert.Equal(6.4f, Camera.main.orthographicSize);
        Host.Run(0.9f);
        Assert.False(level.Started);
        Host.Run(0.2f);
        Assert.True(level.Started);
        Assert.Equal(1, starts);

        // The win comes after 120 s. Three wood is short of the goal and the fifth wins.
        Host.Run(120f);
        Give(Wood, 3);
        Assert.False(Shown(_winMenu));
        Give(Wood, 2);

        Assert.True(Shown(_winMenu));
        Assert.Equal("Show", Host.GetField<string>(_winMenu.GetComponent<Animator>(), "_currentState"));
        // A 120 s win gives two stars: the first two images are active and the third is not. With
        // fewer than three stars the no-puzzle icon is shown.
        Assert.Equal(new[] {true, true, false}, System.Array.ConvertAll(_stars, s => s.gameObject.activeSelf));
        Assert.True(_noPuzzleIcon.activeSelf);
        Assert.True(IsPlaying("Win"));
        Assert.True(Result().Complete);
        Assert.Equal(2, Result().StarsCount);

        _winMenu.GoToTheMap();
        // The map scene must become active within one simulated second of GoToTheMap.
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Map", 1f));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ThreeStarsGiveTheScenesPuzzlePieceAndTheLastPieceTheLocker()
    {
        // Pieces 00 and 01 are already owned, so a three-star win at 50 s gives the third piece,
        // completes group 0 and also grants Locker0.
        Win(GameMode.Normal, 50f, () =>
        {
            BuildWinMenu();
            Profile.SavePersistentResourceCount("Piece00", 1);
            Profile.SavePersistentResourceCount("Piece01", 1);
        });

        Assert.Equal(1f, Profile.GetPersistentResourceCount("Piece02"));
        Assert.Equal(1f, Profile.GetPersistentResourceCount("Locker0"));
        Assert.True(_puzzleIcon.activeSelf);
        Assert.False(_noPuzzleIcon.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PuzzlePieceComesOnlyOnThreeStarsAndOnceAndOnBonusLevelsFromGroupFive()
    {
        // Half-second frames keep the long runs short. Win still steps through to the given number
        // of seconds.
        Host.FrameTime = 0.5f;
        // 120 s earns two stars, so no piece is given.
        Win(GameMode.Normal, 120f, BuildWinMenu);
        Assert.True(_noPuzzleIcon.activeSelf);
        Assert.Equal(0f, Profile.GetPersistentResourceCount("Piece02"));

        // A three-star win gives Piece02. Locker0 stays 0 because pieces 00 and 01 are missing.
        Win(GameMode.Normal, 50f, BuildWinMenu);
        Assert.True(_puzzleIcon.activeSelf);
        Assert.Equal(1f, Profile.GetPersistentResourceCount("Piece02"));
        Assert.Equal(0f, Profile.GetPersistentResourceCount("Locker0"));

        // Replaying with three stars gives nothing more, and neither icon is shown.
        Win(GameMode.Normal, 50f, BuildWinMenu);
        Assert.False(_puzzleIcon.activeSelf || _noPuzzleIcon.activeSelf);
        Assert.Equal(1f, Profile.GetPersistentResourceCount("Piece02"));

        // A bonus level's three-star win gives a piece from group 5, here Piece51.
        Host.SetField(Config, "_isBonus", true);
        Win(GameMode.Normal, 50f, BuildWinMenu, "Level bonus 2");
        Assert.Equal(1f, Profile.GetPersistentResourceCount("Piece51"));
    }

    [Fact]
    public void StarsFollowTheThresholdsOfTheGameModeAndAReplayKeepsTheBest()
    {
        Host.FrameTime = 0.5f;
        // Each tuple is a mode, a finishing time and the expected stars. Normal gives 3 at 90 s, 2
        // at 120 s, 1 at 170 s and 0 at 250 s. Easy still gives 3 at 250 s. Hard gives 4 at 80 s
        // and 3 at 95 s.
        var runs = new[]
        {
            (GameMode.Easy, 250f, 3), (GameMode.Normal, 90f, 3), (GameMode.Normal, 120f, 2), (GameMode.Normal, 170f, 1),
            (GameMode.Normal, 250f, 0), (GameMode.Hard, 80f, 4), (GameMode.Hard, 95f, 3),
        };
        foreach (var (mode, seconds, stars) in runs)
        {
            // Every run uses its own profile, so no earlier best result carries over into its
            // grade.
            Win(mode, seconds, profile: $"{mode} {seconds}");
            Assert.Equal(stars, Result().StarsCount);
        }

        // A 170 s win alone grades one star, yet StarsCount stays 3 under this profile, so a worse
        // replay never lowers a stored grade.
        Win(GameMode.Normal, 170f, profile: "1 90");
        Assert.Equal(3, Result().StarsCount);
        Assert.True(Result().Complete);
    }

    [Fact]
    public void ClockRunsOnlyAfterTheStartWhileNotPausedUntilTheWin()
    {
        StartLevel(GameMode.Normal);
        var level = Belmera.Game.Level.Level.Instance;

        // The clock stays at 0 through the one-second start delay.
        Host.Run(0.9f);
        Assert.Equal(0f, level.CurrentLevelTime);
        // At 3.0 s in total the clock reads about 2, the time since the start.
        Host.Run(2.1f);
        Assert.InRange(level.CurrentLevelTime, 1.95f, 2.05f);

        // Pausing sets Time.timeScale to 0, and the clock does not move over five further seconds.
        level.Paused = true;
        Assert.Equal(0f, Time.timeScale);
        Host.Run(5f);
        Assert.InRange(level.CurrentLevelTime, 1.95f, 2.05f);

        level.Paused = false;
        Host.Run(1f);
        Assert.InRange(level.CurrentLevelTime, 2.95f, 3.05f);

        // The win freezes the clock at the value it had when the level was won.
        Give(Wood, 5);
        var wonAt = level.CurrentLevelTime;
        Host.Run(1f);
        Assert.Equal(wonAt, level.CurrentLevelTime);
    }

    [Fact]
    public void AllWinConditionsGiveOneWinAndEachBonusTriggerOneConditionEvent()
    {
        // Stone is not persistent and gem is, so only the gem count also reaches the profile.
        var stone = Asset<Resource>("Stone");
        var gem = Asset<Resource>("Gem", ("_persistent", true));
        // Replaces the config's win goals with 5 wood and 2 stone.
        Host.SetField(Config, "_winConditions", new[] {Goal(Wood, 5, "lgw"), Goal(stone, 2, "lgg")});
        StartLevel(GameMode.Normal);
        var bonuses = new List<LevelCondition>();
        var wins = 0;
        EventManager.Instance.AddEventListener<LevelConditionEvent>(e => bonuses.Add(e.Target));
        EventManager.Instance.AddEventListener<LevelEvent>(e => wins += e.EventSubtype == LevelEventType.WON ? 1 : 0);

        // Two gold raise one condition event per bonus trigger, in the config's order.
        Give(Gold, 1);
        Give(Gold, 1);
        Assert.Equal(Config.BonusTriggers, bonuses);

        // Five wood alone does not win. The win comes only when the second stone meets the last
        // goal, and the extra wood after it causes no second win.
        Give(Wood, 5);
        Give(stone, 1);
        Assert.Equal(0, wins);
        Give(stone, 1);
        Give(Wood, 1);
        Assert.Equal(1, wins);

        Give(gem, 2);
        Assert.Equal(2f, Profile.GetPersistentResourceCount("Gem"));
        Assert.Equal(2f, Belmera.Game.Level.Level.Instance.GetResourceCount(gem));
        // The level's wood count is the 5 plus 1 given, which is 6.
        Assert.Equal(6f, Belmera.Game.Level.Level.Instance.GetResourceCount(Wood));
    }
}
