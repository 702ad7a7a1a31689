/*
 * Checks the map scene. Level, bonus, stars and comics buttons unlock from the profile's results
 * and show tooltips. Star counts pick button sprites. The selector and scroll view follow the
 * chosen level, and a double click starts it. Comics strips play once after their level, and the
 * tutorial opens once. Results are written with Win before or during the scene. Unlock sends the
 * LevelUnlockEvent that makes map objects check their state again. StartMap builds a shared
 * four-button map on a 3024-wide content image, with a selector marker, a MapFocus scroll view and
 * a right arrow.
 */
using System.Linq;
using Belmera.Common;
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Game.Resources;
using Map;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MapTests : MapTest
{
    private LevelButton[] _buttons;
    private Image _marker;
    private ScrollRect _scroll;
    private GameObject _arrow;

    private static void Unlock()
    {
        // Sends the level-unlock event, so checks, buttons, comics and the tutorial compare
        // against the current results again.
        EventManager.Instance.DispatchEvent(new LevelUnlockEvent(LevelUnlockEventType.Unlocked));
    }

    /// <summary>
    /// Level 1 won; buttons for levels 1, 2, a bonus and 3 on a map 3024 wide.
    /// </summary>
    private void StartMap()
    {
        // Registers an empty "Level 1" scene, so a double click has a scene to load.
        Host.RegisterScene("Level 1", () => { });
        StartScene("Map", () =>
        {
            Win("Level 1", 3);
            var content = new GameObject("Content").AddComponent<Image>();
            ((RectTransform) content.transform).sizeDelta = new Vector2(3024, 768);
            // The first three buttons unlock after "Level 1", which is won, and the fourth after
            // "Level 2", which is not.
            _buttons = new[] {"Level 1", "Level 2", "Bonus 1", "Level 3"}.Select((scene, i) =>
                NewLevelButton(scene, i < 3 ? "Level 1" : "Level 2", content.transform)).ToArray();
            // Only the second button is moved, so the marker's position shows which button is
            // selected.
            _buttons[1].transform.localPosition = new Vector3(200, 50, 0);
            _marker = new GameObject("Selected").AddComponent<Image>();
            _marker.transform.SetParent(content.transform);
            Add<Map.Map>(new GameObject("Map"), ("_levelButtons", _buttons), ("_selectedLevelImage", _marker));
            _scroll = Add<MapFocus>(new GameObject("Scroll"), ("selector", _marker.transform),
                ("mapImage", content.transform)).gameObject.AddComponent<ScrollRect>();
            _scroll.scrollSensitivity = 10;
            _arrow = Add<MapScrollerButton>(new GameObject("Right"), ("_mapScrollRect", _scroll),
                ("_scrollDirection", new Vector2(1, 0))).gameObject;
        });
        Host.RunFrame();
    }

    [Fact]
    public void LevelButtonsFollowTheResultsAndShowTheirTooltips()
    {
        GameObject[] buttons = null;
        GameObject icon = null;
        TextMeshProUGUI tip = null;
        StartScene("Map", () =>
        {
            Win("Level 1", 3);
            Win("Level bonus 1", 4);
            Profile.SavePersistentResourceCount("meta1", 1);
            Profile.SavePersistentResourceCount("hidden2", 1);
            tip = TooltipText();
            buttons = new[] {NewLevelButton("Level 1", "Level 1"), NewLevelButton("Level 2", "Level 1"), NewLevelButton("Level 3", "Level 2")}
                .Select(b => b.gameObject).Append(Check("Bonus 1", "Level 1"))
                .Append(Add<StarsCheck>(UiButton("Stars"), ("_starsToActivate", 7)).gameObject)
                .Append(Check("Bonus map", "Level 9")).Append(Add<ComicsButton>(UiButton("Comics"), ("comicsNum", "2")).gameObject).ToArray();
            icon = Icon("hidden2", buttons[1]);
            Add<BonusLevelButton>(buttons[3], ("_levelScene", "Level bonus 1"), ("_metaResource", Asset<Resource>("meta1")));
            buttons[5].AddComponent<BonusMapButton>();
        });
        Host.RunFrame();

        // Level 1 and 2 are on and Level 3 is off because Level 2 is not won. The Bonus 1 check is
        // on. The stars check needs 7, which Level 1's 3 plus the bonus level's 4 reach. The
        // "Level 9" check is off and Comics is on. The last entry is the icon's active state.
        Assert.Equal(new[] {true, true, false, true, true, false, true}, buttons.Take(6).Select(On).Append(icon.activeSelf));
        var texts = new[] {"Level 2", "Bonus level 1", "Find the hidden objects to open the bonus levels", "Show comics 2"};
        // For each button, entering shows its tooltip with the expected text, and exiting hides
        // it.
        foreach (var (button, text) in new[] {buttons[1], buttons[3], buttons[5], buttons[6]}.Zip(texts))
        {
            Host.Pointer(button, PointerEvent.Enter);
            Host.RunFrame();
            Assert.Equal(text, tip.text);
            Assert.True(tip.transform.parent.gameObject.activeSelf);
            Host.Pointer(button, PointerEvent.Exit);
            Assert.False(tip.transform.parent.gameObject.activeSelf);
        }

        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ChecksInvertHideAndGateButtonsAndStarsPickTheSprite()
    {
        GameObject[] buttons = null, icons = null;
        LevelButton[] levels = null;
        StartScene("Map", () =>
        {
            // Level n+1 is won with n stars, for n from 0 to 4, and every level button unlocks
            // after Level 1.
            levels = Enumerable.Range(0, 5).Select(stars =>
            {
                Win($"Level {stars + 1}", stars);
                return NewLevelButton($"Level {stars + 1}", "Level 1");
            }).ToArray();
            Profile.SavePersistentResourceCount("hidden1", 2);
            Profile.SavePersistentResourceCount("hidden2", 1);
            buttons = new[]
            {
                Check("Inverted", "Level 1", ("_invert", true)), Check("Hidden", "Level 7", ("_hide", true)),
                Add<StarsCheck>(UiButton("Stars"), ("_starsToActivate", 12)).gameObject, UiButton("Bonus"),
                NewLevelButton("Level 6", "Level 6").gameObject
            };
            WithStars(Add<BonusLevelButton>(buttons[3], ("_levelScene", "Level 3"), ("_metaResource", Asset<Resource>("meta2"))));
            icons = new[] {Icon("hidden1", levels[0].gameObject), Icon("hidden2", buttons[0])};
        });
        Host.RunFrame();

        // Each level button shows the sprite for its star count.
        Assert.Equal(Stars, levels.Select(b => b.GetComponent<Image>().sprite));
        // The bonus button points at Level 3, which has two stars, so it shows Stars[2].
        Assert.Equal(Stars[2], buttons[3].GetComponent<Image>().sprite);
        // The inverted check is off because Level 1 is won. The hidden check is off because Level
        // 7 is not won. The stars check needs 12, but the five levels hold only 0+1+2+3+4 = 10.
        // The bonus button is off, and only the Level 6 button is on.
        Assert.Equal(new[] {false, false, false, false, true}, buttons.Select(On));
        Assert.False(buttons[1].activeSelf);
        Assert.False(icons[0].activeSelf || icons[1].activeSelf);
        // Winning Level 7 with 2 stars raises the total to 12. After the unlock event the hidden
        // check is shown and on, and so is the stars check.
        Win("Level 7", 2);
        Unlock();
        Assert.True(buttons[1].activeSelf && On(buttons[1]) && On(buttons[2]));
    }

    [Fact]
    public void MapPreselectsTheLastUnlockedLevelAndStartsItOnADoubleClick()
    {
        StartMap();

        // The marker starts on the Level 2 button and the scroll view at 0.6 across.
        Assert.Equal(_buttons[1].transform.position, _marker.transform.position);
        Assert.Equal(0.6f, _scroll.normalizedPosition.x, 3);
        Click(_buttons[0]);
        Assert.Equal(_buttons[0].transform.position, _marker.transform.position);
        // A second click 0.15 s after the first counts as a double click and loads "Level 1".
        Host.Run(0.15f);
        Click(_buttons[0]);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Level 1", 1f));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ALaterClickStartsNothingTheArrowScrollsAndTheCheatUnlocks()
    {
        StartMap();

        // Clicking the locked fourth button does not move the marker.
        Click(_buttons[3]);
        Assert.Equal(_buttons[1].transform.position, _marker.transform.position);
        Click(_buttons[0]);
        // Clicks 0.3 s apart do not start the level.
        Host.Run(0.3f);
        Click(_buttons[0]);
        // Holding the arrow for 0.06 s moves the scroll from 0.6 to 0.63.
        Host.Pointer(_arrow, PointerEvent.Down);
        Host.Run(0.06f);
        Host.Pointer(_arrow, PointerEvent.Up);
        Host.Run(0.5f);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.Equal(0.63f, _scroll.normalizedPosition.x, 3);

        // The "Unlock next level" GUI button unlocks the fourth button only while cheats are
        // enabled.
        foreach (var cheats in new[] {false, true})
        {
            Cheats.Enabled = cheats;
            Host.ClickGUIButton("Unlock next level");
            Host.RunFrame();
            Assert.Equal(cheats, _buttons[3].Active);
        }

        // After the cheat, the Level 2 button shows the three-star sprite.
        Assert.Equal(Stars[3], _buttons[1].GetComponent<Image>().sprite);
    }

    private Map.Comics Strip(string after, params string[] captions)
    {
        var strip = new Map.Comics();
        var sound = ScriptableObject.CreateInstance<AudioData>();
        // The strip's clip lasts one second: 44100 samples at 44100 Hz, mono.
        Host.SetField(sound, "_clip", AudioClip.Create(after, 44100, 1, 44100, false));
        Host.SetField(strip, "_showAfterLevel", after);
        Host.SetField(strip, "_comicsPrefab", Add<Comics>(new GameObject(after)).gameObject);
        Host.SetField(strip, "_sound", sound);
        // Each caption key becomes a frame with that localization key and a sprite of the same
        // name.
        Host.SetField(strip, "_comicsFrames", captions.Select(key =>
        {
            var frame = new ComicsFrame();
            Host.SetField(frame, "_localizationKey", key);
            Host.SetField(frame, "_sprite", Art(key));
            return frame;
        }).ToArray());
        return strip;
    }

    /// <summary>
    /// Reads a private field of the scene's ComicsWindow through the host.
    /// </summary>
    private static T Of<T>(string field) => Host.GetField<T>(Object.FindObjectOfType<ComicsWindow>(), field);

    [Fact]
    public void ADueStripShowsOnceOverTheMapAndSkipChainsTheNext()
    {
        var theme = AudioClip.Create("theme", 44100, 1, 44100, false);
        GameObject panel = null;
        StartScene("Map", () =>
        {
            Win("Level 5", 3);
            Profile.SavePersistentResourceCount("comics", 1);
            // The strips are due after "", "Level 5", "Comics5" and "Level 9". Level 5 is won, so
            // the strip at index 1 is the one expected to open.
            var strips = new[] {Strip(""), Strip("Level 5", "comics1_1", "comics1_2"), Strip("Comics5", "comics2_1"), Strip("Level 9", "x")};
            var window = Add<ComicsWindow>(new GameObject("Comics"), ("_comicses", strips), ("_mainTheme", theme),
                ("_mapCanvas", new GameObject("Map canvas")), ("_text", new GameObject("Text").AddComponent<TextMeshProUGUI>()),
                ("_comicsImage", new GameObject("Image").AddComponent<Image>()));
            panel = new GameObject("Panel");
            panel.transform.SetParent(window.transform);
            panel.SetActive(false);
        });
        AudioManager.Instance.PlayMusic(theme);
        var music = AudioManager.Instance.GetComponent<AudioSource>();
        var (map, text, strip) = (Of<GameObject>("_mapCanvas"), Of<TextMeshProUGUI>("_text"), Of<Map.Comics[]>("_comicses")[1]);
        // After a second the due strip covers the map: the panel is shown, the map canvas is
        // hidden, and the theme music stops.
        Host.Run(1f);

        Assert.True(panel.activeSelf);
        Assert.False(map.activeSelf || music.isPlaying);
        Assert.Equal("The cat wakes up.", text.text);
        Assert.Equal(strip.ComicsFrames[0].Sprite, Of<Image>("_comicsImage").sprite);
        var forwarder = Of<GameObject>("_currentComics").GetComponent<Comics>();
        // Two text updates leave the text at the strip's second frame, with the matching sprite.
        forwarder.UpdateText();
        forwarder.UpdateText();
        Assert.Equal("A mess!\nThe cat sighs.", text.text);
        Assert.Equal(strip.ComicsFrames[1].Sprite, Of<Image>("_comicsImage").sprite);
        forwarder.PlaySound();
        Assert.Contains(AudioManager.Instance.GetComponentsInChildren<AudioSource>(), s => s.isPlaying && s.clip == strip.Sound.Clip);

        // Closing the first strip opens the next at once in the same panel. Closing that one
        // restores the map and the theme music.
        forwarder.Close();
        Assert.True(panel.activeSelf);
        Assert.Equal("Far away...", text.text);
        Of<GameObject>("_currentComics").GetComponent<Comics>().Close();
        Assert.False(panel.activeSelf);
        Assert.True(map.activeSelf && music.isPlaying && music.clip == theme);
        // An unlock event after both strips have played opens nothing again.
        Unlock();
        Assert.False(panel.activeSelf);
        var window = Object.FindObjectOfType<ComicsWindow>();
        window.Show(1);
        // Showing strip 1 and skipping it leaves the panel hidden.
        window.Skip();
        Assert.False(panel.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MapTutorialOpensOnceAfterLevel45()
    {
        GameObject window = null;
        StartScene("Map", () =>
        {
            window = new GameObject("Tutorial window");
            window.SetActive(false);
            Add<MapTutorial>(new GameObject("Tutorial"), ("_tutorialWindow", window));
        });
        Assert.False(window.activeSelf);

        // The tutorial window opens only after "level_45" is won and the unlock event is sent.
        Win("level_45", 3);
        Unlock();
        Assert.True(window.activeSelf);
        Object.FindObjectOfType<MapTutorial>().Close();
        Assert.False(window.activeSelf);
        // Reloading the map does not open the tutorial again.
        SceneManager.LoadScene("Map");
        Host.RunFrame();
        Assert.False(window.activeSelf);
    }
}
