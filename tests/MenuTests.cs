/*
 * Drives the game's menu windows through scripted scenes and checks both what a player would see
 * and what ends up in the profile files. Each test builds its widgets inside a Boot or StartScene
 * callback, sets their fields by name and wires UI events to the window methods by hand. It then
 * acts through clicks, direct field writes and host time steps. The base class helpers and the
 * Host object supply the scene, the profile folder, the cursor and screen state, and the recorded
 * errors. The shared fields hold the widgets that BuildOptions and BuildWalkthrough create, so a
 * builder must run before its test reads them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belmera.Common;
using Belmera.Common.Audio;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using GameCursor;
using Level;
using Main;
using Profile;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : MenuTest
{
    /// <summary>
    /// One-pixel textures whose identity, not their content, lets the cursor checks tell the game
    /// cursor apart from the hover cursor and from a null cursor.
    /// </summary>
    private readonly Texture2D _gameCursor = new Texture2D(1, 1);
    private readonly Texture2D _hoverCursor = new Texture2D(1, 1);

    private Options _options;
    private Slider _sound, _music;
    private Toggle _fullscreen, _tutorial, _cursor;
    private Window _confirmation;

    private Toggle[] _pages;
    private TextMeshProUGUI _description, _levelName;
    private Image _image;

    /// <summary>
    /// Read fresh on every access, so it follows a profile switch made during a test.
    /// </summary>
    private static ValderaPlayerProfile Active => ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>();

    /// <summary>
    /// Reads AudioManager's private fields by name, so renaming those fields breaks these getters
    /// when the test runs, not when it compiles.
    /// </summary>
    private static float SoundVolume => Host.GetField<float>(AudioManager.Instance, "_soundVolume");

    private static AudioSource Music => Host.GetField<AudioSource>(AudioManager.Instance, "_music");

    /// <summary>
    /// Builds a PlayerName with its two localization keys and adds the text component that receives
    /// the greeting; the greeting checks read the returned text.
    /// </summary>
    private static TextMeshProUGUI Greeting() => Create<PlayerName>("PlayerName", ("_helloTextKey", "UI_hello"),
        ("_changePlayerTextKey", "UI_change_player")).gameObject.AddComponent<TextMeshProUGUI>();

    /// <summary>
    /// Must be called inside a scene setup before any check on Host.CursorTexture; the two textures
    /// are what the cursor checks compare against.
    /// </summary>
    private void Cursors() => Create<CursorManager>("Cursors", ("_cursor", _gameCursor), ("_hoverCursor", _hoverCursor));

    [Fact]
    public void AFreshStartAsksForANameThenGreetsThePlayerAndOpensTheDifficulty()
    {
        // Declared outside the setup lambda because the OK button and input listeners capture
        // window before it is assigned; they read it only when an event fires.
        NewPlayerWindow window = null;
        Window difficulty = null;
        TMP_InputField input = null;
        Button ok = null, cancel = null;
        TextMeshProUGUI greeting = null;
        Boot(() =>
        {
            greeting = Greeting();
            difficulty = Window<Window>("Difficulty");
            input = Ui<TMP_InputField>("Name");
            // Routes each edit to OnInputChange, so the OK button's state is recomputed on every
            // change to the typed name.
            input.onValueChanged.AddListener(_ => window.OnInputChange());
            window = Window<NewPlayerWindow>("NewPlayer", ("_inputField", input), ("_cancelButton", cancel = Button()),
                ("_okButton", ok = Button(() => window.CreatePlayer())), ("_difficultWIndow", difficulty));
        }, before: () => ActivateProfile("Bob"));

        // The name window does not appear at once, so the test waits up to one second of host time
        // for it.
        Assert.False(Shown(window));
        Assert.True(Host.RunUntil(() => Shown(window), 1f));
        // On this first prompt the field is prefilled with Player and OK is enabled, while cancel
        // is disabled.
        Assert.Equal(("Player", true, false), (input.text, ok.interactable, cancel.interactable));
        // A blank name and a case variant of the existing Bob both disable OK, so a
        // whitespace-only name is refused and names are matched without regard to case.
        foreach (var taken in new[] {" ", "bOB"})
        {
            input.text = taken;
            Assert.False(ok.interactable);
        }

        input.text = "Anna";
        Click(ok);

        // Anna is listed ahead of the earlier Bob.
        Assert.Equal(new[] {"Anna", "Bob"}, ProfileManager.Instance.GetProfileNames());
        // The nameless profile of the fresh start is not written out as a file with an empty name.
        Assert.False(File.Exists(Path.Combine(Folder, "profile_.xml")));
        // The new player starts with a tutorial count of 1, which the options test reads as the
        // tutorial being on.
        Assert.Equal(("Anna", 1f), (Active.PlayerName, Active.GetPersistentResourceCount("tutorial")));
        Assert.Equal("Hello, Anna! Not you? Change the player.", greeting.text);
        Assert.Equal((false, true), (Shown(window), Shown(difficulty)));

        // Beside a named player, a new player gets a profile of its own.
        window.Show();
        // On this second showing the field starts empty and cancel is enabled.
        Assert.Equal(("", true), (input.text, cancel.interactable));
        input.text = "Cid";
        Click(ok);
        // Cid is added as a third profile rather than renaming Anna's.
        Assert.Equal(("Cid", 3), (Active.PlayerName, ProfileManager.Instance.GetProfileNames().Count));
    }

    [Fact]
    public void ProfilesSwitchAndDeletePlayersAndReportAnUnreadableOne()
    {
        Profiles profiles = null;
        Toggle[] rows = null;
        TextMeshProUGUI greeting = null;
        ProfileErrorWindow error = null;
        Boot(() =>
        {
            greeting = Greeting();
            Cursors();
            var group = Ui<ToggleGroup>("Rows");
            rows = new[] {Toggle(group), Toggle(group), Toggle(group)};
            profiles = Window<Profiles>("Profiles", ("_playerStrings", rows.Select(row => row.gameObject)),
                ("_addPlayer", Button()), ("_deletePlayer", Button()), ("_toggleGroup", group));
            error = Window<ProfileErrorWindow>("Error", ("_text", Ui<TextMeshProUGUI>("Text")), ("_textKey", "UI_profile_error"));
        }, "Anna", () =>
        {
            // A file that is not profile XML plays the part of a damaged profile, and it is still
            // listed by its name.
            File.WriteAllText(Path.Combine(Folder, "profile_Eve.xml"), "not a profile");
            // Anna and Bob get different volumes so that each switch shows in the audio state;
            // only Bob asks for fullscreen.
            var anna = ActivateProfile("Anna");
            (anna.SoundVolume, anna.MusicVolume) = (0.6f, 0.7f);
            var bob = ActivateProfile("Bob");
            bob.SoundVolume = 0.3f;
            bob.MusicVolume = 0.4f;
            bob.Fullscreen = true;
        });
        // The saved volumes and the game's cursor are in force from the start.
        Assert.Equal((0.6f, 0.7f, _gameCursor), (SoundVolume, Music.volume, Host.CursorTexture));
        // The buttons are read back from the window's own fields because the setup passed them in
        // anonymously.
        var add = Host.GetField<Button>(profiles, "_addPlayer");
        var delete = Host.GetField<Button>(profiles, "_deletePlayer");

        profiles.Show();
        // There are three rows for three profiles, Eve included. Anna's row is on, and adding is
        // disabled while every row is taken.
        Assert.Equal(new[] {"Anna", "Bob", "Eve"}, rows.Select(row => row.GetComponentInChildren<TextMeshProUGUI>().text));
        Assert.Equal((true, false, true), (rows[0].isOn, add.interactable, delete.interactable));

        // Selecting a row does not switch players on its own; ChangeSelectedPlayer does. Half a
        // second of host time lets the switch settle before Bob's volumes, cursor and fullscreen
        // mode are checked.
        Click(rows[1]);
        profiles.ChangeSelectedPlayer();
        Host.Run(0.5f);

        Assert.Equal(("Bob", 0.3f, 0.4f, _gameCursor, FullScreenMode.FullScreenWindow),
            (Active.PlayerName, SoundVolume, Music.volume, Host.CursorTexture, Screen.fullScreenMode));
        // Switching also refreshes the greeting and closes the window.
        Assert.Equal(("Hello, Bob! Not you? Change the player.", false), (greeting.text, Shown(profiles)));

        profiles.Show();
        Click(rows[0]);
        // Deleting Anna frees a row, so the third row is hidden and adding is allowed again.
        profiles.DeleteSelectedPlayer();
        Assert.Equal(new[] {"Bob", "Eve"}, ProfileManager.Instance.GetProfileNames());
        Assert.Equal((false, true), (rows[2].gameObject.activeSelf, add.interactable));

        // An unreadable profile is reported, and a nameless one takes over.
        Click(rows[1]);
        // After the delete the rows read Bob and then Eve, so row 1 now selects Eve. One frame is
        // enough for the error window to fill Eve's name into its localized text, and the active
        // profile name becomes empty.
        profiles.ChangeSelectedPlayer();
        Host.RunFrame();
        Assert.Equal((true, "The profile of Eve could not be read and was reset.", ""),
            (Shown(error), Host.GetField<TextMeshProUGUI>(error, "_text").text, ProfileManager.Instance.ActiveProfileName));

        profiles.Show();
        Click(rows[0]);
        profiles.DeleteSelectedPlayer();
        // Row 0 is Bob at this point. Once he is deleted one profile is left, and the delete
        // button turns disabled.
        Assert.Equal((1, false), (ProfileManager.Instance.GetProfileNames().Count, delete.interactable));
        // The whole sequence, the unreadable file included, must log no errors.
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DifficultyShowsTheModeFollowsTheChoiceAndAppliesIt()
    {
        Difficulty difficulty = null;
        Toggle[] modes = null;
        TextMeshProUGUI description = null;
        LevelTimer timer = null;
        StartScene("Main Menu", () =>
        {
            timer = Create<LevelTimer>("LevelTimer");
            var group = Ui<ToggleGroup>("Modes");
            // Every mode toggle reruns UpdateDescription when it changes, which is how the text
            // follows the click below.
            modes = new[] {0, 1, 2}.Select(_ => Toggle(group, () => difficulty.UpdateDescription())).ToArray();
            description = Ui<TextMeshProUGUI>("Description");
            difficulty = Window<Difficulty>("Difficulty", ("_easyTogggle", modes[0]), ("_normalTogggle", modes[1]),
                ("_hardTogggle", modes[2]), ("_descriptionText", description), ("_easyDescriptionKey", "UI_easy"),
                ("_normalDescriptionKey", "UI_normal"), ("_hardDescriptionKey", "UI_hard"));
        }, "Anna");

        difficulty.Show();
        // Normal is preselected when the window shows, together with its description.
        Assert.Equal((true, "Finish quickly for more stars."), (modes[1].isOn, description.text));
        Click(modes[2]);
        Assert.Equal("Beat the best time for a fourth star.", description.text);
        // Apply stores Hard on the active profile and closes the window, and the timer object
        // becomes inactive.
        difficulty.Apply();

        // The timer is rebuilt for the new mode and stays hidden in the menu.
        Assert.Equal((GameMode.Hard, false, false), (Active.GameMode, Shown(difficulty), timer.gameObject.activeSelf));
        // The mode reaches the file when the game quits.
        Assert.Equal(GameMode.Normal, Saved("Anna").GameMode);
        // Up to this point the saved file still holds Normal, so Apply changes only the in-memory
        // profile and quitting writes it out.
        Application.Quit();
        Assert.Equal(GameMode.Hard, Saved("Anna").GameMode);
    }

    /// <summary>
    /// Fills the shared option fields so the options test can read the widgets after Boot. Each
    /// widget's change event goes to the matching Options handler, which the test relies on when it
    /// sets values directly.
    /// </summary>
    private void BuildOptions()
    {
        Cursors();
        _sound = Ui<Slider>("Sound");
        // The listener reads _options when it fires, which is after the window below has been
        // assigned.
        _sound.onValueChanged.AddListener(value => _options.OnSoundChange(value));
        _music = Ui<Slider>("Music");
        _music.onValueChanged.AddListener(value => _options.OnMusicChange(value));
        _fullscreen = Toggle(null, () => _options.OnFullscreenChange());
        _tutorial = Toggle(null, () => _options.OnTutorialChange());
        _cursor = Toggle(null, () => _options.OnCursorChange());
        _confirmation = Window<Window>("Confirmation");
        _options = Window<Options>("Options", ("_tutorConfirmationsWindow", _confirmation), ("_soundSlider", _sound),
            ("_musicSlider", _music), ("_fullscreenToggle", _fullscreen), ("_tutorialToggle", _tutorial),
            ("_cursorToggle", _cursor));
    }

    [Fact]
    public void OptionsSaveAndApplyEachChangeDiscardRestoresAndTheTutorialAsksFirst()
    {
        var announced = new List<bool>();
        // Collects every tutorial-change announcement. The handler is static, so the test sets it
        // back to null at the end.
        Options.TutorialChangeHandler = announced.Add;
        Boot(BuildOptions, "Anna", () =>
        {
            var anna = ActivateProfile("Anna");
            anna.MusicVolume = 0.8f;
            // SystemCursor true and a completed Level 1 give Discard something to restore and
            // ResetProfileProgress something to clear.
            anna.SystemCursor = true;
            anna.GetLevelResult("Level 1").Complete = true;
        });

        _options.Show();
        // Show copies the profile into the widgets. The cursor toggle is off while SystemCursor is
        // true, and turning it on saves SystemCursor as false, so the toggle is the inverse of
        // that flag.
        Assert.Equal((1f, 0.8f, false, false, false), (_sound.value, _music.value, _fullscreen.isOn, _tutorial.isOn, _cursor.isOn));
        _sound.value = 0.5f;
        _music.value = 0.25f;
        _cursor.isOn = true;
        _tutorial.isOn = true;
        _fullscreen.isOn = true;
        // Each change is saved as it happens. Half a second later the file holds volumes 0.5 and
        // 0.25, SystemCursor false, fullscreen on and a tutorial count of 1.
        Host.Run(0.5f);

        var saved = Saved("Anna");
        Assert.Equal((0.5f, 0.25f, false, true, 1f), (saved.SoundVolume, saved.MusicVolume, saved.SystemCursor,
            saved.Fullscreen, saved.GetPersistentResourceCount("tutorial")));
        Assert.Equal((0.5f, 0.25f, _gameCursor), (SoundVolume, Music.volume, Host.CursorTexture));
        // Fullscreen is applied at 1920×1080 in FullScreenWindow mode.
        Assert.Equal((1920, 1080, FullScreenMode.FullScreenWindow), (Screen.width, Screen.height, Screen.fullScreenMode));
        // ResetProfileProgress clears the level results in memory, so the completed Level 1 is
        // gone.
        _options.ResetProfileProgress();
        Assert.Empty(Active.GetLevelResults());

        // Discard writes back the values from when the window opened: volumes 1 and 0.8,
        // SystemCursor true, windowed, and tutorial 0. The cursor texture goes back to null.
        _options.Discard();
        Host.Run(0.5f);
        saved = Saved("Anna");
        Assert.Equal((1f, 0.8f, true, false, 0f), (saved.SoundVolume, saved.MusicVolume, saved.SystemCursor,
            saved.Fullscreen, saved.GetPersistentResourceCount("tutorial")));
        Assert.Equal((1f, 0.8f, null), (SoundVolume, Music.volume, Host.CursorTexture));
        // Windowed mode comes back at 1365×768.
        Assert.Equal((1365, 768, FullScreenMode.Windowed), (Screen.width, Screen.height, Screen.fullScreenMode));
        // Closing announces a tutorial change only when the stored flag really changed.
        Assert.Equal((false, 0), (Shown(_options), announced.Count));

        // Showing the stored mode again is no change: the screen keeps its size.
        Host.SetDisplay(1280, 1024);
        _options.Show();
        Host.Run(0.5f);
        // The screen keeps 1365×768 rather than taking the new 1280×1024 display.
        Assert.Equal((1365, 768), (Screen.width, Screen.height));

        _tutorial.isOn = true;
        // With the tutorial turned on, closing asks for confirmation first and leaves Options
        // open. Close then announces true exactly once.
        _options.CloseWithEnabledTutor();
        Assert.Equal((true, true), (Shown(_confirmation), Shown(_options)));
        _options.Close();
        Assert.Equal(new[] {true}, announced);
        Options.TutorialChangeHandler = null;
    }

    /// <summary>
    /// Builds a Guide asset by setting its private fields: the level number, the bonus flag, and
    /// one page for each array of strings.
    /// </summary>
    private static Guide NewGuide(int level, bool bonus, params GuideString[][] pages)
    {
        var guide = ScriptableObject.CreateInstance<Guide>();
        Host.SetField(guide, "_lvlNumber", level);
        Host.SetField(guide, "_isBonusLvl", bonus);
        Host.SetField(guide, "_pages", pages.Select(strings =>
        {
            var page = new Guide.Page();
            Host.SetField(page, "_strings", strings);
            return page;
        }));
        return guide;
    }

    /// <summary>
    /// Creates the walkthrough window with three page toggles in one group, keeping the image, text
    /// and page widgets in fields for the checks.
    /// </summary>
    private Walkthrough BuildWalkthrough(IEnumerable<Guide> guides, params WalkthroughLevel[] levels)
    {
        var group = Ui<ToggleGroup>("Pages");
        _pages = new[] {Toggle(group), Toggle(group), Toggle(group)};
        return Window<Walkthrough>("Walkthrough", ("_levelImage", _image = Ui<Image>("Image")),
            ("_levelDescription", _description = Ui<TextMeshProUGUI>("Description")),
            ("_levelName", _levelName = Ui<TextMeshProUGUI>("Name")), ("_walkthroughLevels", levels),
            ("_guides", guides), ("pageToggles", _pages), ("_nextButton", Button()), ("_prevButton", Button()));
    }

    /// <summary>
    /// Makes a walkthrough level row: a toggle that carries a level config, whose number is stored
    /// as text, and the name of the level that must be complete before the row unlocks.
    /// </summary>
    private static WalkthroughLevel LevelEntry(int number, string activateAfter)
    {
        var config = ScriptableObject.CreateInstance<ValderaLevelConfig>();
        Host.SetField(config, "_levelNum", number.ToString());
        Host.SetField(config, "_levelPrefixKey", "level");
        var level = Toggle().gameObject.AddComponent<WalkthroughLevel>();
        Host.SetField(level, "_levelConfig", config);
        Host.SetField(level, "_activateAfterLevel", activateAfter);
        return level;
    }

    [Fact]
    public void WalkthroughOpensGuidesFromTheListOrTheLevelAndLevelsOnceTheOneBeforeIsDone()
    {
        var first = NewGuide(1, false, new[] {GuideString.CollectFood}, new[] {GuideString.FixFarm, GuideString.OpenChest});
        var second = NewGuide(2, false, new[] {GuideString.CatchGoat});
        // The list holds guides 1 and 2, then 48 more copies of guide 2, then the bonus guide, so
        // the bonus guide sits at position 51 (2 + 48 + 1).
        var guides = new[] {first, second}.Concat(Enumerable.Repeat(second, 48)).Append(NewGuide(1, true, new[] {GuideString.GetHOB}));
        Walkthrough walkthrough = null;
        GuidesList list = null;
        Toggle[] choices = null;
        WalkthroughLevel[] levels = null;
        // On easy the level timer hides itself and needs none of its parts.
        StartScene("bonus 1", () =>
        {
            // Easy mode and a completed Level 1 are set before the widgets are built, so the rows
            // and the walkthrough see them from the start.
            Active.GameMode = GameMode.Easy;
            Active.GetLevelResult("Level 1").Complete = true;
            levels = new[] {LevelEntry(1, ""), LevelEntry(2, "Level 1"), LevelEntry(3, "Level 2")};
            walkthrough = BuildWalkthrough(guides, levels);
            // Only the first row is wired to ShowSelectedLevel, and it is the row switched on
            // below.
            levels[0].Toggle.onValueChanged.AddListener(_ => walkthrough.ShowSelectedLevel());
            list = Create<GuidesList>("Guides", ("walkthrough", walkthrough));
            var group = Ui<ToggleGroup>("Choices");
            choices = new[] {Toggle(group), Toggle(group)};
            // The two choices are placed under the guides list, which labels them Level 1 and
            // Level 2 after one frame.
            Array.ForEach(choices, choice => choice.transform.SetParent(list.transform));
        });
        Host.RunFrame();
        Assert.Equal(new[] {"Level 1", "Level 2"}, choices.Select(c => c.GetComponentInChildren<TextMeshProUGUI>().text));

        Click(choices[1]);
        // The second choice opens guide 2, which has a single page, so only the first page toggle
        // is active.
        list.ShowSelectedGuide();

        Assert.Equal((true, "Level 2", "Catch the goat.\n", 1),
            (Shown(walkthrough), _levelName.text, _description.text, _image.sprite.texture.width));
        Assert.Equal(new[] {true, false, false}, _pages.Select(page => page.gameObject.activeSelf));

        // Previous steps back to guide 1, where it is the first guide, so the previous button is
        // disabled. Page 1 of guide 1 joins its two strings with line breaks.
        walkthrough.Previous();
        Assert.Equal(("Level 1", "Collect food.\n"), (_levelName.text, _description.text));
        Click(_pages[1]);
        Assert.Equal("Fix the farm.\nOpen the chest.\n", _description.text);
        Assert.False(Host.GetField<Button>(walkthrough, "_prevButton").interactable);

        // Bonus levels take the guides from the 51st on.
        walkthrough.ShowFromScene();
        // In the scene named bonus 1, ShowFromScene opens the bonus guide and titles it Bonus
        // level 1.
        Assert.Equal(("Bonus level 1", "Find the hidden object.\n"), (_levelName.text, _description.text));

        // A level's walkthrough opens once the level before it is complete.
        Assert.Equal(new[] {true, true, false}, levels.Select(level => level.Toggle.interactable));
        // Level 1 has no prerequisite and Level 2 needs the completed Level 1, while Level 3 waits
        // on Level 2, which is unfinished. Switching the first row on shows that level's own
        // description and image.
        levels[0].Toggle.isOn = true;
        Assert.Equal(("Repair the farm first.\nThen collect food.", 1), (_description.text, _image.sprite.texture.width));
        Assert.Empty(Host.Errors);
    }

    // The home folder has no Documents folder yet: saving makes it.
    private string Documents() => Path.Combine(Folder, "Documents", "Program");

    [Fact]
    public void WallpapersLoadInTurnWrapAndAreSavedToTheDocuments()
    {
        var documents = Documents();
        Wallpapers wallpapers = null;
        WallpaperConfirmation confirmation = null;
        Image image = null;
        TextMeshProUGUI text = null;
        StartScene("Main Menu", () =>
        {
            confirmation = Window<WallpaperConfirmation>("Confirmation", ("_text", text = Ui<TextMeshProUGUI>("Text")),
                ("_localeKey", "UI_save_wallpaper"));
            wallpapers = Window<Wallpapers>("Wallpapers", ("_image", image = Ui<Image>("Wallpaper")),
                ("_confirmationWindow", confirmation));
            Host.SetField(confirmation, "_wallpapers", wallpapers);
        });
        // A tenth of a second lets the wallpapers load before the window is shown.
        Host.Run(0.1f);

        wallpapers.Show();
        var first = image.sprite;
        // Stepping back from the first wallpaper and then forward lands on it again. If the index
        // stopped at the start, the forward step would reach the second wallpaper, so the index
        // wraps.
        wallpapers.Scroll(-1);
        wallpapers.Scroll(1);
        Assert.Equal((first, 1), (image.sprite, first.texture.width));

        wallpapers.SaveWallpaper();
        // The confirmation names the target folder, which does not exist yet. Ok writes one jpg
        // there and closes.
        Assert.Equal("The wallpaper will be saved to " + documents + ".", text.text);
        confirmation.Ok();

        Assert.Equal((1, false), (Directory.GetFiles(documents, "*.jpg").Length, Shown(confirmation)));
    }

    [Fact]
    public void SoundtracksTakeTurnsWithTheMainThemeAndAreSavedToTheDocuments()
    {
        var documents = Documents();
        var mainTheme = AudioClip.Create("Main theme", 1, 1, 1, false);
        var track = AudioClip.Create("Track", 1, 1, 1, false);
        var play = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        var pause = Sprite.Create(play.texture, play.rect, Vector2.zero);
        Soundtracks soundtracks = null;
        SoundtrackConfirmation confirmation = null;
        Image button = null;
        TextMeshProUGUI text = null;
        StartScene("Main Menu", () =>
        {
            button = Button().gameObject.AddComponent<Image>();
            confirmation = Window<SoundtrackConfirmation>("Confirmation", ("_text", text = Ui<TextMeshProUGUI>("Text")),
                ("_localeKey", "UI_save_soundtrack"));
            soundtracks = Window<Soundtracks>("Soundtracks", ("_mainTrack", mainTheme), ("_tracks", new[] {track}),
                ("_playPauseButtons", new[] {button.GetComponent<Button>()}), ("_trackNames", new[] {"track_1.wav"}),
                ("_confirmationWindow", confirmation));
            Host.SetField(confirmation, "_soundtracks", soundtracks);
            // Each sprite state is fetched as an object, given its sprite and stored back. This
            // keeps the change even when the fetched state is a copy.
            foreach (var (state, sprite) in new[] {("_playsSpriteState", play), ("_pauseSpriteState", pause)})
            {
                var boxed = Host.GetField<object>(soundtracks, state);
                Host.SetField(boxed, "NormalSprite", sprite);
                Host.SetField(soundtracks, state, boxed);
            }
        });

        soundtracks.Show();
        // The first PlayPause starts the track and shows the pause sprite. The second stops it,
        // and 1.1 seconds later the main theme plays again with the play sprite back.
        soundtracks.PlayPause(0);
        Assert.Equal((track, pause), (Music.clip, button.sprite));
        soundtracks.PlayPause(0);
        Host.Run(1.1f);
        Assert.Equal((mainTheme, play), (Music.clip, button.sprite));

        // Saving writes the track under its listed file name into the documents folder.
        soundtracks.SaveTrack(0);
        Assert.Equal("The track will be saved to " + documents + ".", text.text);
        confirmation.Ok();

        Assert.Equal((true, false), (File.Exists(Path.Combine(documents, "track_1.wav")), Shown(confirmation)));
    }

    [Fact]
    public void MainMenuWidgetsFillLabelsSwitchTheCursorScrollRollAndQuit()
    {
        MainMenu menu = null;
        TextMeshProUGUI version = null;
        TextMeshProUGUI[] labels = null;
        CursorButton button = null;
        ScrollRect scrollRect = null;
        CustomScrollRect arrows = null;
        RollingButtons rolling = null;
        StartScene("Main Menu", () =>
        {
            menu = Create<MainMenu>("Menu", ("_version", version = Ui<TextMeshProUGUI>("Version")));
            // One label has a known key and one a missing key. The missing key ends as empty text
            // instead of keeping the old text.
            labels = new[] {"Walkthrough_1", "missing"}.Select(key =>
            {
                var label = Create<LocalizedTextMesh>("Label", ("_localizationKey", key)).GetComponent<TextMeshProUGUI>();
                label.text = "old";
                return label;
            }).ToArray();
            Cursors();
            button = Ui<CursorButton>("Button");
            scrollRect = Ui<ScrollRect>("List");
            arrows = Create<CustomScrollRect>("Arrows", ("_scrollRect", scrollRect));
            rolling = Ui<RollingButtons>("Rolling");
            rolling.gameObject.AddComponent<Animator>();
        }, "Anna");
        Host.RunFrame();

        Assert.Equal(new[] {"Repair the farm first.\nThen collect food.", ""}, labels.Select(label => label.text));

        // Entering the button switches to the hover cursor, and leaving it restores the game
        // cursor.
        Host.Pointer(button.gameObject, PointerEvent.Enter);
        var hovering = Host.CursorTexture;
        Host.Pointer(button.gameObject, PointerEvent.Exit);
        Assert.Equal((_hoverCursor, _gameCursor), (hovering, Host.CursorTexture));

        arrows.ScrollUp();
        arrows.ScrollUp();
        arrows.ScrollDown();
        // Two steps up and one step down leave the list at 0.1.
        Assert.Equal(0.1f, scrollRect.verticalNormalizedPosition);

        // Roll alternates the Move parameter: 1 on the first roll and -1 on the second.
        rolling.Roll();
        var shown = rolling.GetComponent<Animator>().GetFloat("Move");
        rolling.Roll();
        Assert.Equal((1f, -1f), (shown, rolling.GetComponent<Animator>().GetFloat("Move")));

        // The version label shows only with cheats on.
        Assert.False(version.gameObject.activeSelf);
        // The cheat flag is checked when a MainMenu is enabled. A second menu is therefore built
        // inactive, given the label, and only then activated.
        Cheats.Enabled = true;
        var cheating = new GameObject("Menu");
        cheating.SetActive(false);
        Host.SetField(cheating.AddComponent<MainMenu>(), "_version", version);
        cheating.SetActive(true);
        Assert.Equal((true, "1.0"), (version.gameObject.activeSelf, version.text));
        menu.Quit();
        Assert.True(Host.HasQuit);
    }

    [Fact]
    public void AutoScrollRunsDownPausesThreeRealSecondsAndResumes()
    {
        ScrollRect credits = null;
        StartScene("Credits", () =>
            Host.SetField((credits = Ui<ScrollRect>("Credits")).gameObject.AddComponent<AutoScroll>(), "speed", 1f));
        // After one second at speed 1 the position sits between 0.7 and 0.8.
        Host.Run(1f);
        var paused = credits.verticalNormalizedPosition;
        Assert.InRange(paused, 0.7f, 0.8f);

        // The pause lasts three seconds. At 2.9 seconds the position has moved by at most 0.006,
        // by 3.2 it has moved further, and within five more seconds it reaches the bottom.
        credits.GetComponent<AutoScroll>().PauseScroll();
        Host.Run(2.9f);
        Assert.InRange(credits.verticalNormalizedPosition, paused - 0.006f, paused);
        Host.Run(0.3f);
        Assert.True(credits.verticalNormalizedPosition < paused - 0.006f);
        Assert.True(Host.RunUntil(() => credits.verticalNormalizedPosition <= 0f, 5f));
    }
}
