/*
 * Fills the sibling TextMeshProUGUI with the string looked up by the serialized localization key.
 * The lookup runs each time the component is enabled or when UpdateTextInEditor is called.
 */
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;

namespace Belmera.Common.Localization {
[RequireComponent(typeof(TextMeshProUGUI))]
public class LocalizedTextMesh : MonoBehaviour {
    [SerializeField] [LocalizationKey] private string _localizationKey;

    private void UpdateText()
    {
        //игровой объект, к которому прикреплён скрипт
        TextMeshProUGUI localizedText = gameObject.GetComponent<TextMeshProUGUI>();

        //проверка на null или пустую строку
        if (string.IsNullOrEmpty(_localizationKey)) {
            localizedText.text = "";
            return;
        }

        //если LocalizationManager.Instance будем дергать в эдиторном режиме - всё поломается
        string localizedString = Application.isPlaying
            ? SceneSingleton<LocalizationManager>.Instance.GetString(_localizationKey)
            : LocalizationManager.GetStringInEditor(_localizationKey);

        // An empty lookup result also clears the text. Otherwise the two-character sequence
        // backslash-n is turned into a real line break, so "a\nb" stored in the table shows as two
        // lines.
        if (localizedString != string.Empty) {
            localizedText.text = localizedString;
            if (localizedText.text != null) {
                localizedText.text = localizedText.text.Replace("\\n", "\n");
            }
        }
        else {
            localizedText.text = "";
        }
    }

    private void OnEnable()
    {
        UpdateText();
    }

    public void UpdateTextInEditor()
    {
        UpdateText();
    }
}
}
