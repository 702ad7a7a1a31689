/*
 * Base for map-scene tests. It supplies helpers that write level results into the profile and that
 * build map buttons, checks, hidden-object icons, star sprites and a tooltip. Add creates a
 * component and sets its fields by name through Set. UiButton gives it an Image and a Button to
 * act on. WithStars and NewLevelButton assign the shared Stars sprites, so tests can compare a
 * button's sprite with Stars[n] for a star count n.
 */
using System.Linq;
using Belmera.Game.Resources;
using Map;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds what the map scene holds, and the results a player's wins leave in the profile.
/// </summary>
public abstract class MapTest : GameTest
{
    /// <summary>
    /// Index n is the sprite expected for a result with n stars, from 0 to 4.
    /// </summary>
    protected readonly Sprite[] Stars = {Art("0"), Art("1"), Art("2"), Art("3"), Art("4")};

    protected MapTest()
    {
        // The puzzle cheat is turned off for every map test, so it does not change what the map
        // shows.
        PuzzleCheat.Enabled = false;
    }

    /// <summary>
    /// Sets Complete and StarsCount on the object returned by Profile.GetLevelResult. Tests rely on
    /// later reads of the same level seeing this change.
    /// </summary>
    protected static void Win(string level, int stars)
    {
        var result = Profile.GetLevelResult(level);
        result.Complete = true;
        result.StarsCount = stars;
    }

    protected static Sprite Art(string name)
    {
        // The sprite has no texture. Its name only makes failed comparisons readable.
        var sprite = Sprite.Create(null, new Rect(0, 0, 10, 10), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    protected static T Add<T>(GameObject gameObject, params (string field, object value)[] fields) where T : Component
    {
        var component = gameObject.AddComponent<T>();
        Set(component, fields);
        return component;
    }

    protected static GameObject UiButton(string name, Transform parent = null)
    {
        var gameObject = new GameObject(name);
        gameObject.AddComponent<Image>();
        gameObject.AddComponent<Button>();
        gameObject.transform.SetParent(parent);
        return gameObject;
    }

    protected static bool On(GameObject button) => button.GetComponent<Button>().interactable;

    /// <summary>
    /// Adds a LevelCheck on a new button, with "_activeAfterLevel" appended after the caller's
    /// fields.
    /// </summary>
    protected static GameObject Check(string name, string after, params (string, object)[] fields) =>
        Add<LevelCheck>(UiButton(name), fields.Append(("_activeAfterLevel", after)).ToArray()).gameObject;

    protected static GameObject Icon(string resource, GameObject button)
    {
        // The icon belongs to a hidden-object resource and becomes a child of the given button.
        var icon = Add<HiddenObjectIcon>(new GameObject("Icon"), ("objectResource", Asset<Resource>(resource))).gameObject;
        icon.transform.SetParent(button.transform);
        return icon;
    }

    protected T WithStars<T>(T button) where T : Component
    {
        for (var i = 0; i < 5; i++)
        {
            // Sets the fields "_stars0Sprite" to "_stars4Sprite" to Stars[0] to Stars[4].
            Host.SetField(button, $"_stars{i}Sprite", Stars[i]);
        }

        return button;
    }

    protected LevelButton NewLevelButton(string scene, string after, Transform parent = null) =>
        WithStars(Add<LevelButton>(UiButton(scene, parent), ("_levelScene", scene), ("_activeAfterLevel", after)));

    protected static TextMeshProUGUI TooltipText()
    {
        // The tooltip sits under a canvas, and a main camera is made first. The returned text's
        // parent is the tooltip object, whose active flag the tests check.
        MainCamera();
        var tooltip = new GameObject("Tooltip");
        tooltip.transform.SetParent(new GameObject("Canvas").AddComponent<Canvas>().transform);
        tooltip.AddComponent<Image>();
        Add<Level.Tooltip>(tooltip, ("_sprites", new[] {Art("line")}));
        var text = new GameObject("Text").AddComponent<TextMeshProUGUI>();
        text.transform.SetParent(tooltip.transform);
        return text;
    }

    /// <summary>
    /// Sends a pointer click to the component's game object through the host.
    /// </summary>
    protected static void Click(Component target) => Host.Pointer(target.gameObject, PointerEvent.Click);
}
