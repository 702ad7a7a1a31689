/*
 * Fills one briefing row with a condition's sprite and its localized goal text, then activates the
 * row. The condition must be a Level.LevelGoal for the cast to succeed.
 */
using Belmera.Common.Localization;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BriefingGoal : MonoBehaviour
{
    [SerializeField]
    private Image image;

    [SerializeField]
    private TextMeshProUGUI text;

    public void Show(LevelCondition levelCondition)
    {
        image.sprite = levelCondition.Sprite;

        string str;
        // Progress is added only when more than one is needed, e.g. "... (0 / 3)". The
        // non-breaking spaces keep the count on one line.
        if(levelCondition.NeededCount > 1)
        {
            str = $"{SceneSingleton<LocalizationManager>.Instance.GetString(((Level.LevelGoal)levelCondition).GoalDescription)} ({levelCondition.CurrentCount}\u00A0/\u00A0{levelCondition.NeededCount})";
        }     
        else
        {
            str = SceneSingleton<LocalizationManager>.Instance.GetString(((Level.LevelGoal)levelCondition).GoalDescription);         
        }

        text.SetText(str);

        gameObject.SetActive(true);
    }
}
