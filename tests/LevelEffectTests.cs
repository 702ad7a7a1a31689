/*
 * Checks, through a simulated host, how portals and speed bonuses change a unit's speed and
 * animation, how the magic indicator and river shader react to resource changes, and how the UI
 * loader, the cheat keys and editor gizmos behave. Each test builds its objects inside the
 * StartLevel or StartScene callback. It then advances simulated time with Host.Run or
 * Host.RunFrame and reads component state, private fields included, through Host.GetField. NewUnit
 * and MoveTo are shared. A unit starts at x = -5, and MoveTo moves it and lets 0.1 s pass so
 * overlaps are processed before speed and animator state are sampled.
 */
using System.IO;
using System.Linq;
using Belmera.Game.Bonuses.LevelObjectBonuses.Speed;
using Belmera.Game.NavGraph;
using Level;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class LevelEffectTests : LevelSceneTest
{
    /// <summary>
    /// Builds a unit whose NavGraphAgent base speed is the given value, with an Animator and a
    /// CircleCollider2D. It is placed at x = -5, clear of the colliders the tests put at x = 0 and
    /// x = 10.
    /// </summary>
    private static PortalableUnit NewUnit(float speed)
    {
        var agent = Create<NavGraphAgent>("Unit", ("_speed", speed));
        agent.gameObject.AddComponent<Animator>();
        agent.gameObject.AddComponent<CircleCollider2D>();
        agent.transform.position = new Vector3(-5, 0, 0);
        return agent.gameObject.AddComponent<PortalableUnit>();
    }

    /// <summary>
    /// Moves the unit along x, runs 0.1 s so contacts and updates happen, then returns the agent
    /// speed and the animator's current state as one tuple, so a single Assert.Equal checks both.
    /// </summary>
    private static (float, string) MoveTo(PortalableUnit unit, float x)
    {
        unit.transform.position = new Vector3(x, 0, 0);
        Host.Run(0.1f);
        return (unit.GetComponent<NavGraphAgent>().Speed, Host.GetField<string>(unit.GetComponent<Animator>(), "_currentState"));
    }

    [Fact]
    public void APortalHidesAUnitAtPortalSpeedAndTheNextLetsItOutRunning()
    {
        PortalableUnit unit = null;
        StartLevel(() =>
        {
            unit = NewUnit(3f);
            Create<Portal>("Portal A").gameObject.AddComponent<BoxCollider2D>();
            Create<Portal>("Portal B").gameObject.AddComponent<BoxCollider2D>().transform.position = new Vector3(10, 0, 0);
        });
        Host.RunFrame();

        // Inside Portal A at x = 0 the speed becomes 8 and the state "Invisible", whatever the
        // base of 3. Reaching Portal B at x = 10 restores 3 and "Run".
        Assert.Equal((8f, "Invisible"), MoveTo(unit, 0));
        Assert.Equal((3f, "Run"), MoveTo(unit, 10));
        // A bonus started inside lets the unit out at its boosted speed.
        Assert.Equal((8f, "Invisible"), MoveTo(unit, 0));
        // The bonus is activated while the unit is hidden. On exit the speed is 6, which is the
        // base 3 times the bonus value 2.
        NewBonus<RunnerSpeedBonus>("Run", 2f).Activate();
        Assert.Equal((6f, "Run"), MoveTo(unit, 10));
    }

    [Fact]
    public void BoostedUnitIsCappedInsideAPortalFilledOnlyWhileOverlappingAndLeavesBoosted()
    {
        PortalableUnit unit = null;
        StartLevel(() =>
        {
            unit = NewUnit(3f);
            Create<PortalFilled>("Portal").gameObject.AddComponent<BoxCollider2D>();
        });
        Host.RunFrame();
        // The bonus is active before the unit enters, so the 6 that shows later is already in
        // effect.
        NewBonus<RunnerSpeedBonus>("Run", 2f, 100f).Activate();

        // Inside a PortalFilled the boosted unit still moves at 8 rather than 6. Moving back to x
        // = -5, off the collider, gives 6 again, so the portal value only applies while the unit
        // overlaps.
        Assert.Equal((8f, "Invisible"), MoveTo(unit, 0));
        Assert.Equal((6f, "Run"), MoveTo(unit, -5));
    }

    [Fact]
    public void MagicPlaysTheBonusTaskClickOncePerChangeRiversFlowAndTheUIIsLoaded()
    {
        var magic = NewResource("Magic");
        var rivers = new[] {NewResource("Bridge"), NewResource("Dam")};
        var material = new Material(Shader.Find("River"));
        var hides = 0;
        Animator animator = null;
        RiverAnimator river = null;
        Transform field = null;
        StartLevel(() =>
        {
            var task = Create<BonusTaskButton>("Bonus task");
            animator = task.gameObject.AddComponent<Animator>();
            var show = new UnityEvent();
            show.AddListener(task.Show);
            var hide = new UnityEvent();
            hide.AddListener(() => hides++);
            // The indicator's Show event opens the bonus task button, whose Animator records the
            // "Click" trigger. The Hide event only counts how often it fires.
            Create<MagicIndicator>("Indicator", ("_resource", magic), ("Show", show), ("Hide", hide));
            river = Create<RiverAnimator>("River", ("riverResources", rivers), ("material", material));
            field = new GameObject("Field").transform;
            // The loader is parented under "Field" before the level starts, so the UI it builds
            // from the prefab appears as the field's second child.
            Create<UILoader>("Loader", ("_prefabForUi", Create<Canvas>("UI").gameObject)).transform.SetParent(field);
        });
        // Reads the last trigger set on the task button's animator, so each check sees only
        // triggers that happened since the field was last cleared.
        string Trigger() => Host.GetField<string>(animator, "_lastTrigger");

        // The first magic gain, from 0 to 1, fires "Click".
        Give(magic, 1f);
        Assert.Equal("Click", Trigger());
        // Clears the recorded trigger, so the next assert proves that no new "Click" fires.
        Host.SetField(animator, "_lastTrigger", null);
        // Magic goes 1 to 2, then 0.5, then 0. Across these steps no further "Click" fires and
        // Hide fires exactly once.
        Give(magic, 1f);
        Give(magic, -1.5f);
        Give(magic, -0.5f);
        // Only the second river resource, "Dam", is given, so only _Flow2 is expected to move.
        Give(rivers[1], 1f);
        Assert.Equal((null, 1), (Trigger(), hides));
        Host.RunFrame();
        // After one frame _Flow2 lies strictly between 0 and 0.5, so the flow rises over time
        // instead of jumping to its end value.
        Assert.InRange(material.GetFloat("_Flow2"), 0.01f, 0.5f);
        // Index 1 skips the loader itself: the UI instance created from the prefab has its Canvas
        // camera set to the main camera.
        Assert.Same(Camera.main, field.GetChild(1).GetComponent<Canvas>().worldCamera);
        Host.Run(1f);
        // After another second _Flow1 is still 0 because "Bridge" was never given, while _Flow2
        // has reached 1 or more.
        Assert.Equal((0f, true), (material.GetFloat("_Flow1"), material.GetFloat("_Flow2") >= 1f));
        river.enabled = false;
        // Disabling the animator resets _Flow2 to 0 at once, with no frame run.
        Assert.Equal(0f, material.GetFloat("_Flow2"));
    }

    [Fact]
    public void WithCheatsOnF5SavesAScreenshotAndF6HidesTheUIAndTheEditorDrawsGizmos()
    {
        // Cheats are switched on globally before the scene starts, so the F5 and F6 keys are acted
        // on.
        Belmera.Common.Cheats.Enabled = true;
        // The expected file name joins the scene name and the 1024x768 capture size.
        var path = Path.Combine(Application.streamingAssetsPath, "Screenshots", "Level 4_1024x768.png");
        // Removes any file left from an earlier run, so reading it later proves that F5 wrote it
        // now.
        File.Delete(path);
        var settings = Asset<NavGraphSettings>("Settings", ("_possibleDirections", new[] {90f, 90f}));
        Canvas canvas = null;
        StartScene("Level 4", () =>
        {
            canvas = Create<Screenshoter>("UI").gameObject.AddComponent<Canvas>();
            Create<NavGraphAnglesToDirections>("Directions", ("navGraphSettings", settings));
            var circle = Create<CircleCollider2D>("Circle");
            circle.transform.position = new Vector3(1, 2, 0);
            circle.transform.localScale = new Vector3(2, 2, 1);
            circle.gameObject.AddComponent<CircleGizmo>();
            Create<PiecePlace>("Piece place").transform.position = new Vector3(3, 0, 0);
            Create<QuestObjectComponent>("Quest object", ("offset", Vector3.up)).transform.position = Vector3.up;
        });

        Host.PressKey(KeyCode.F5);
        Host.RunFrame();
        var png = File.ReadAllBytes(path);
        File.Delete(path);
        // In PNG, byte 0 of the signature is 137 and bytes 16 to 19 are the big-endian image
        // width. For 1024, bytes 18 and 19 hold 4 and 0, giving 4 * 256 + 0. The canvas stays
        // enabled after the capture.
        Assert.Equal((137, 1024, true), (png[0], png[18] * 256 + png[19], canvas.enabled));
        Host.PressKey(KeyCode.F6);
        Host.RunFrame();
        Assert.False(canvas.enabled);

        Host.DrawGizmos();
        // Keeps only the end points of the debug lines, in draw order.
        var lines = Host.Gizmos.Where(g => g.Kind == "DebugLine").Select(g => g.End).ToList();
        Assert.True(lines.Count == 8 && lines[0] == new Vector3(0, 10, 0) && lines[1] == new Vector3(-10, 0, 0) && lines[2] == Vector3.zero);
        // The circle's wire sphere has radius 1, the default CircleCollider2D radius of 0.5 times
        // scale 2. The piece place draws radius 0.5 at its position. The quest object draws a
        // solid sphere at its position (0,1,0) plus its offset up, which is (0,2,0).
        Assert.Equal(new[] {("WireSphere", new Vector3(1, 2, 0), 1f), ("WireSphere", new Vector3(3, 0, 0), 0.5f), ("Sphere", new Vector3(0, 2, 0), 0.2f)},
            Host.Gizmos.Where(g => g.Kind != "DebugLine").Select(g => (g.Kind, g.Position, g.Radius)));
    }
}
