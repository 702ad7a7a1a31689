/*
 * A map level button built on LevelCheck. Hovering over it shows the level tooltip. Each
 * level-unlock check can also make the button interactable, and sets its sprite from the stars
 * saved for its scene in the active profile.
 */
using Map;
using Profile;
using Belmera.Common.Profiles;
using UnityEngine;
using UnityEngine.EventSystems;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine.UI;

namespace Map {
public class LevelButton : LevelCheck, IPointerEnterHandler, IPointerExitHandler {
    [SerializeField] private string _levelScene;
    [SerializeField] private Resource _metaResource;

    [SerializeField] private Sprite _stars0Sprite;
    [SerializeField] private Sprite _stars1Sprite;
    [SerializeField] private Sprite _stars2Sprite;
    [SerializeField] private Sprite _stars3Sprite;
    [SerializeField] private Sprite _stars4Sprite;

    public string LevelScene => _levelScene;

    public void OnPointerEnter(PointerEventData eventData)
    {
        SceneSingleton<Level.Tooltip>.Instance.Show("level", LevelScene, gameObject);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        SceneSingleton<Level.Tooltip>.Instance.ForceHide();
    }

    protected override void OnLevelUnlock(LevelUnlockEvent levelUnlockEvent = null)
    {
        // The base check runs first, so an unlock can show a hidden button again. The rest is
        // skipped while the button is disabled or inactive.
        base.OnLevelUnlock(levelUnlockEvent);

        if (!isActiveAndEnabled) {
            return;
        }

        // When ActiveAfterLevel names this button's own scene, the button is made interactable.
        // Otherwise interactability is not changed here.
        if (ActiveAfterLevel == _levelScene) {
            Button.interactable = true;
        }

        LevelResult levelResult = SceneSingleton<ProfileManager>.Instance
            .GetActiveProfile<ValderaPlayerProfile>().GetLevelResult(_levelScene);

        // An incomplete level keeps its current sprite. Otherwise the highest threshold is tested
        // first: more than 3 stars gives stars4, 3 gives stars3, and 0 or less gives stars0.
        if (!levelResult.Complete) {
            return;
        }

        Image image = GetComponent<Image>();

        if (levelResult.StarsCount > 3) {
            image.sprite = _stars4Sprite;
        }
        else if (levelResult.StarsCount > 2) {
            image.sprite = _stars3Sprite;
        }
        else if (levelResult.StarsCount > 1) {
            image.sprite = _stars2Sprite;
        }
        else if (levelResult.StarsCount > 0) {
            image.sprite = _stars1Sprite;
        }
        else {
            image.sprite = _stars0Sprite;
        }
    }
}
}
