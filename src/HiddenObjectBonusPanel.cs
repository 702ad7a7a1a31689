using System.Collections.Generic;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Game.Bonuses.LevelObjectBonuses.Speed;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows the speed bonus earned from collected hidden objects and the progress count.
/// </summary>
public class HiddenObjectBonusPanel : MonoBehaviour
{
    [SerializeField]
    private string resourceName = "HiddenObject";

    [Header("Бонусы, срабатывающие при выволении условия")]
    [SerializeField]
    private List<SpeedBonus> speedBonuses; //за каждый из n объектов

    [SerializeField]
    private List<WorkerSpeedBonus> workSpeedBonuses;

    [Header("Каждые N объектов будут усиливать бонус")]
    [SerializeField]
    private int n;

    [SerializeField]
    private TextMeshProUGUI counter;

    [SerializeField]
    private TextMeshProUGUI description;
    private void Start()
    {
        // Fixed total shown as the denominator of the counter.
        int max = 50;
        int foundCount = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<Profile.ValderaPlayerProfile>().GetPersistentResourcesCount(resourceName);
        // Bonus tier: every n objects raises it by one, so 23 objects with n of 10 gives tier 2; n
        // must not be zero and both lists need an entry for that tier.
        int tier = foundCount / n;       

        string str = LocalizationManager.GetStringInEditor("bonus") + ": +";
        // A modifier of 1.25 is shown as +25%.
        str += System.Convert.ToInt32(speedBonuses[tier].SpeedModifier * 100 - 100).ToString() + "% ";
        str += LocalizationManager.GetStringInEditor("UI_move_speed") + ", +";
        str += System.Convert.ToInt32(workSpeedBonuses[tier].SpeedModifier * 100 - 100).ToString() + "% ";
        str += LocalizationManager.GetStringInEditor("UI_work_speed");
        description.SetText(str);
        counter.SetText(foundCount + "/" + max);
    }
}
