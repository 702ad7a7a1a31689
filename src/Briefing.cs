/*
 * A window that waits 1.5 realtime seconds, then fills its goal rows from the level's win
 * conditions and its bonus row from the first bonus trigger. It then sets the level title, shows
 * itself and the BlackRect. Close raises the static BriefingCloseHandler before the base close.
 */
using System.Collections;
using System.Linq;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;

public class Briefing : Window
{
    public static System.Action BriefingCloseHandler;

    [SerializeField]
    private TextMeshProUGUI title;

    [SerializeField]
    private BriefingGoal[] goals;

    [SerializeField]
    private BriefingGoal goalBonus;

    private IEnumerator Start()
    {
        // Realtime wait, so a paused time scale does not hold the briefing back.
        yield return new WaitForSecondsRealtime(1.5f);

        var level = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig as Level.ValderaLevelConfig;

        var conditions = level.WinConditions.ToArray();

        // The goals array must have at least as many rows as there are win conditions.
        for (int i = 0; i < conditions.Length; i++)
        {
            goals[i].Show(conditions[i]);           
        }

        // The bonus row is shown only when the level has at least one bonus trigger.
        if(level.BonusTriggers.Count() > 0)
        {
            goalBonus.Show(level.BonusTriggers.ToArray()[0]);            
        }

        title.SetText(SceneSingleton<LocalizationManager>.Instance.GetString("level") + " " + level.LevelNum);

        Show();

        SceneSingleton<BlackRect>.Instance.Show();
    }

    public override void Close()
    {
        BriefingCloseHandler?.Invoke();

        base.Close();
    }
}
