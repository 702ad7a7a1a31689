using System;
using System.IO;
using System.Runtime.Serialization;
using Belmera.Common.SceneManagement;
using Profile;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the first scene and the menu widgets a scene file would hold.
/// </summary>
public abstract class MenuTest : GameTest
{
    protected GameObject LoadingText;

    /// <summary>
    /// Registers the first scene (before runs first in it) and a Splash scene that splash builds.
    /// </summary>
    protected void RegisterBoot(Action splash = null, Action before = null)
    {
        Host.RegisterScene("Boot", () =>
        {
            before?.Invoke();
            var loading = new GameObject("Loading").transform;
            // The lock is taken at the profiles folder of the moment, before the game points it elsewhere.
            new GameObject("ScreensizeManager").AddComponent<ScreensizeManager>();
            LoadingText = new GameObject("Text");
            LoadingText.transform.SetParent(loading);
            LoadingText.SetActive(false);
            var preloader = Create<Preloader>("Preloader", ("_text", LoadingText));
            Host.SetField(preloader, "_progress", Ui<Image>("Progress", preloader.transform));
            preloader.transform.SetParent(loading);
            Create<SceneSwitcher>("SceneSwitcher", ("_defaultScene", "Map"));
        });
        Host.RegisterScene("Splash", () => splash?.Invoke());
    }

    /// <summary>
    /// Boots with the named profile active and runs until the loading overlay shows its text.
    /// </summary>
    protected void Boot(Action splash, string profile = "", Action before = null)
    {
        RegisterBoot(splash, () =>
        {
            before?.Invoke();
            ActivateProfile(profile);
        });
        Host.Start("Boot");
        Host.RunUntil(() => LoadingText.activeSelf);
    }

    protected static T Ui<T>(string name, Transform parent = null) where T : Component
    {
        var component = new GameObject(name).AddComponent<T>();
        component.transform.SetParent(parent);
        return component;
    }

    protected static Button Button(Action onClick = null)
    {
        var button = Ui<Button>("Button");
        button.onClick.AddListener(() => onClick?.Invoke());
        return button;
    }

    /// <summary>
    /// A toggle with a label; onChange plays the inspector's onValueChanged wiring.
    /// </summary>
    protected static Toggle Toggle(ToggleGroup group = null, Action onChange = null)
    {
        var toggle = Ui<Toggle>("Toggle");
        Ui<TextMeshProUGUI>("Label", toggle.transform);
        toggle.group = group;
        toggle.onValueChanged.AddListener(_ => onChange?.Invoke());
        return toggle;
    }

    protected static void Click(Component target) => Host.Pointer(target.gameObject, PointerEvent.Click);

    protected ValderaPlayerProfile Saved(string name)
    {
        using var file = File.OpenRead(Path.Combine(Folder, "profile_" + name + ".xml"));
        return (ValderaPlayerProfile) new DataContractSerializer(typeof(ValderaPlayerProfile)).ReadObject(file);
    }
}
