/*
 * A map button for a bonus level. Hovering over it shows the level's tooltip. On Start, a missing
 * meta resource can lock it, and it takes a sprite that matches the stars saved in the active
 * profile.
 */
using Level;
using Map;
using Profile;
using Belmera.Common.Profiles;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BonusLevelButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    [SerializeField] private string _levelScene;
    [SerializeField] private Resource _metaResource;

    [SerializeField] private Sprite _stars0Sprite;
    [SerializeField] private Sprite _stars1Sprite;
    [SerializeField] private Sprite _stars2Sprite;
    [SerializeField] private Sprite _stars3Sprite;
    [SerializeField] private Sprite _stars4Sprite;

    private Button _button;

    public string LevelScene => _levelScene;

    public void OnPointerEnter(PointerEventData eventData)
    {
        SceneSingleton<Tooltip>.Instance.Show("bonus_level", LevelScene, gameObject);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        SceneSingleton<Tooltip>.Instance.ForceHide();
    }

    private void Start()
    {
        // With a meta resource set, the button stays interactable only if it already was and the
        // profile holds more than zero of that resource (the count is cast to int first). This
        // check can lock the button but never unlock it.
        if (_metaResource != null) {
            var isMetaResourceContains =
                (int)SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>()
                    .GetPersistentResourceCount(_metaResource.name) > 0;

            if (_button == null) {
                _button = GetComponent<Button>();
            }

            _button.interactable = _button.interactable && isMetaResourceContains;
        }

        LevelResult levelResult = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GetLevelResult(_levelScene);

        // An incomplete level keeps the button's current sprite.
        if (!levelResult.Complete) {
            return;
        }

        Image image = GetComponent<Image>();

        // The highest threshold is tested first. So 3 stars gives the stars3 sprite, any count
        // above 3 gives the stars4 sprite, and 0 or less gives stars0.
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
