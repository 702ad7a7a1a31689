/*
 * A ScriptableObject describing the guide for one level: its number, whether it is a bonus level,
 * and pages that each list GuideString entries. Each entry becomes text by mapping it to a
 * localization key in a fixed table and asking the scene's LocalizationManager for that key.
 */
using System.Collections.Generic;
using Belmera.Common.Localization;
using Belmera.Utils.Singleton;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "New Guide", menuName = "Valdera/Guide")]
public class Guide : ScriptableObject {
    [System.Serializable]
    public class Page {
        [SerializeField] private List<GuideString> _strings;

        /// <summary>
        /// Every GuideString used in a page needs an entry here. An unmapped value makes the
        /// dictionary lookup throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<GuideString, string> _dictionary =
            new Dictionary<GuideString, string> {
                { GuideString.CollectResources, "wres1" },
                { GuideString.RemoveObstacles, "wobst" },
                { GuideString.BuildProductions, "wprod" },
                { GuideString.CompleteGoals, "wgoal" },
                { GuideString.DontForgerResources, "wres2" },
                { GuideString.UpgradeBase, "wbase" },
                { GuideString.UseTorches, "wtorc" },
                { GuideString.ActivatePortal, "wport" },
                { GuideString.Trade, "wtrad" },
                { GuideString.UseLevers, "wleve" },
                { GuideString.AttackDruid, "wdrui" },
                { GuideString.UseBonuses, "wabil" },
                { GuideString.CatchGoat, "wgoat" },
                { GuideString.CollectFood, "lgf" },
                { GuideString.CollectWood, "lgw" },
                { GuideString.CollectGold, "lgg" },
                { GuideString.CollectMoreFood, "lamapgf" },
                { GuideString.CollectMoreWood, "lamapgw" },
                { GuideString.CollectMoreGold, "lamapgg" },
                { GuideString.FixFarm, "lrfm" },
                { GuideString.FixSawmill, "lrs" },
                { GuideString.UpgradeProdBuild, "lub" },
                { GuideString.ClearPathToBush, "lcptb" },
                { GuideString.ClearPathToShed, "lcpwh" },
                { GuideString.ClearPathToMine, "lcptm" },
                { GuideString.ClearPathToMarket, "lcptt" },
                { GuideString.OpenChest, "loc" },
                { GuideString.FixBridge, "lrb" },
                { GuideString.YouDontNeedThis, "lydnnt" },
                { GuideString.GetHOB, "whidd" }
            };

        public List<GuideString> Strings => _strings;

        public static string GetString(GuideString guideString)
        {
            return SceneSingleton<LocalizationManager>.Instance.GetString(_dictionary[guideString]);
        }

        /// <summary>
        /// Reads the entry at the given position in this page's list, so the index must lie between
        /// zero and Strings.Count minus one.
        /// </summary>
        public string GetString(int index)
        {
            return SceneSingleton<LocalizationManager>.Instance.GetString(_dictionary[Strings[index]]);
        }
    }

    [SerializeField] private int _lvlNumber;
    [SerializeField] private bool _isBonusLvl;
    [SerializeField] private List<Page> _pages;

    public List<Page> Pages => _pages;

    public int LvlNumber => _lvlNumber;

    public bool IsBonusLvl => _isBonusLvl;

    /// <summary>
    /// Example: level 5 gives "lvl5", and bonus level 3 gives "bonus_lvl3".
    /// </summary>
    public string ScreenshotName => IsBonusLvl ? $"bonus_lvl{LvlNumber}" : $"lvl{LvlNumber}";

    /// <summary>
    /// The string found under "level" or "bonus_level" is followed by a space and the number. It is
    /// looked up again from the manager on every read.
    /// </summary>
    public string LevelName => IsBonusLvl ? $"{SceneSingleton<LocalizationManager>.Instance.GetString("bonus_level")} {LvlNumber}" : $"{SceneSingleton<LocalizationManager>.Instance.GetString("level")} {LvlNumber}";
}
