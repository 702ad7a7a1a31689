using System;
using Belmera.Game.Bonuses;
using Belmera.Game.Bonuses.LevelObjectBonuses.Speed;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Level;
using UnityEngine;

/// <summary>
/// Level scenes: a main camera and a ValderaLevel that ends when won, which it never is.
/// </summary>
public abstract class LevelSceneTest : GameTest
{
    protected static void StartLevel(Action build, LevelGoal[] bonusTriggers = null, Bonus[] restricted = null)
    {
        var config = New<ValderaLevelConfig>("Config", ("_levelEndTrigger", New<LevelWonTrigger>("Won")),
            ("_winConditions", new[] {Goal(NewResource("Wood"), 100)}), ("_bonusTaskTrigger", bonusTriggers ?? new LevelGoal[0]),
            ("_restrictedBonuses", restricted ?? new Bonus[0]));
        StartScene("Level 1", () =>
        {
            Create<Camera>("Camera").tag = "MainCamera";
            Create<ValderaLevel>("Level", ("_levelConfig", config));
            build();
        });
    }

    protected static T New<T>(string name, params (string field, object value)[] fields) where T : ScriptableObject
    {
        var asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        foreach (var (field, value) in fields)
        {
            Host.SetField(asset, field, value);
        }

        return asset;
    }

    protected static Resource NewResource(string name, bool persistent = false) => New<Resource>(name, ("_persistent", persistent));

    protected static LevelGoal Goal(Resource resource, int count) => New<LevelGoal>("Goal", ("_resource", resource), ("_neededCount", count));

    protected static T NewBonus<T>(string name, float modifier, float duration = 10f) where T : SpeedBonus =>
        New<T>(name, ("_speedModifier", modifier), ("_duration", duration));

    protected static void Add(Resource resource, float count) =>
        Belmera.Game.Level.Level.Instance.ModifyResourceCount(new ResourceValue {Resource = resource, Count = count});
}
