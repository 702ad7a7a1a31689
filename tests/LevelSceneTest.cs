using System;
using Belmera.Game.Bonuses;
using Belmera.Game.Bonuses.LevelObjectBonuses.Speed;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Level;
using Level.Dialogs;

/// <summary>
/// Level scenes: a main camera and a ValderaLevel that ends when won. StartLevel's level asks for
/// 100 wood, which it never gets; LevelTest and TaskLevelTest start their own configs through
/// StartLevelScene.
/// </summary>
public abstract class LevelSceneTest : GameTest
{
    protected static void StartLevel(Action build, LevelGoal[] bonusTriggers = null, Bonus[] restricted = null)
    {
        var config = LevelConfig(Goal(NewResource("Wood"), 100), bonusTriggers ?? new LevelGoal[0],
            ("_restrictedBonuses", restricted ?? new Bonus[0]));
        StartLevelScene(config, build);
    }

    /// <summary>
    /// Starts the scene on the named profile with the main camera and a ValderaLevel playing the
    /// config; build adds the test's objects. With editor false the player runs outside the editor.
    /// </summary>
    protected static void StartLevelScene(ValderaLevelConfig config, Action build, string scene = "Level 1",
        string profile = "", bool editor = true)
    {
        StartScene(scene, () =>
        {
            MainCamera();
            Create<ValderaLevel>("Level", ("_levelConfig", config));
            build?.Invoke();
        }, profile, editor);
    }

    /// <summary>
    /// A config whose level is won by the goal and ends when won, with the given bonus triggers and
    /// no dialogs or tutorials; fields set the rest.
    /// </summary>
    protected static ValderaLevelConfig LevelConfig(LevelGoal goal, LevelGoal[] bonusTriggers,
        params (string field, object value)[] fields)
    {
        var config = Asset<ValderaLevelConfig>("Config", ("_levelEndTrigger", Asset<LevelWonTrigger>("Won")),
            ("_winConditions", new[] {goal}), ("_bonusTaskTrigger", bonusTriggers), ("_dialogs", new Dialog[0]),
            ("_tutorials", new Level.Tutorial.Tutorial[0]));
        Set(config, fields);
        return config;
    }

    protected static LevelGoal Goal(Resource resource, int count, string description = null)
    {
        return Asset<LevelGoal>(resource.name + "Goal", ("_resource", resource), ("_neededCount", count),
            ("_goalDescription", description));
    }

    protected static Resource NewResource(string name, bool persistent = false) => Asset<Resource>(name, ("_persistent", persistent));

    protected static T NewBonus<T>(string name, float modifier, float duration = 10f) where T : SpeedBonus =>
        Asset<T>(name, ("_speedModifier", modifier), ("_duration", duration));

    /// <summary>
    /// Gives the level the resource, as a collected reward would.
    /// </summary>
    protected static void Give(Resource resource, float count) =>
        Belmera.Game.Level.Level.Instance.ModifyResourceCount(new ResourceValue {Resource = resource, Count = count});
}
