/// <summary>
/// The texts a guide page can show; Guide.Page maps each to its localization key.
/// </summary>
public enum GuideString
{
    CollectResources,
    RemoveObstacles,
    BuildProductions,
    CompleteGoals,
    DontForgerResources,
    UpgradeBase,
    UseTorches,
    ActivatePortal,
    Trade,
    UseLevers,
    AttackDruid,
    UseBonuses,
    CatchGoat,
    CollectFood,
    CollectWood,
    CollectGold,
    CollectMoreFood,
    CollectMoreWood,
    CollectMoreGold,
    FixFarm,
    FixSawmill,
    UpgradeProdBuild,
    ClearPathToBush,
    ClearPathToShed,
    ClearPathToMine,
    ClearPathToMarket,
    OpenChest,
    FixBridge,
    YouDontNeedThis,
    GetHOB
}
