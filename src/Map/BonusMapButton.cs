/*
 * Shows a localized tooltip over a bonus-map button while that button is locked, and hides the
 * tooltip whenever the pointer leaves, locked or not.
 */
using Level;
using Belmera.Common.Localization;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Map
{
    public class BonusMapButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        private Button _button;

        private void Awake()
        {
            _button = GetComponent<Button>();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Only a non-interactable button gets the tooltip; hovering an unlocked button shows
            // nothing.
            if (!_button.interactable)
            {
                SceneSingleton<Tooltip>.Instance.Show(null,
                    SceneSingleton<LocalizationManager>.Instance.GetString("UI_bonus_levels"), transform);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            SceneSingleton<Tooltip>.Instance.Hide();
        }
    }
}
