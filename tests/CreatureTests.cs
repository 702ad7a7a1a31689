/*
 * Tests creature behaviours on forest task levels: a goat jumping between free points, a druid
 * catching a worker that runs to a task, a helicopter carrying its victim to a landing point, and
 * trigger contacts that pause a producer or send objects to their final state. Objects are placed
 * with Obj inside StartLevel or StartForest, then the tests set state names and run the host
 * clock. Contacts come from the trigger step, where any two overlapping enabled colliders on
 * different active objects touch.
 */
using System.Collections.Generic;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.NavGraph;
using Belmera.Game.Resources;
using UnityEngine;
using Xunit;

public class CreatureTests : TaskLevelTest
{
    /// <summary>
    /// The box collider makes the tagged object touch any other collider it overlaps, which is how
    /// the contact behaviours notice it.
    /// </summary>
    private static GameObject Tagged(string tag, float x, float y)
    {
        var gameObject = new GameObject(tag) {tag = tag};
        gameObject.AddComponent<BoxCollider2D>();
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }

    [Fact]
    public void TheGoatJumpsBetweenFreePoints()
    {
        var points = new LevelObject[3];
        LevelObject goat = null;
        StartLevel(() =>
        {
            for (var i = 0; i < 3; i++)
            {
                // Point 0 at x = 0 starts under the goat (Goated, IsFree false); points 1 and 2 at
                // x = 3 and 6 start free.
                points[i] = Obj("Point", i * 3, -3, i == 0 ? "Goated" : "Free");
                points[i].gameObject.AddComponent<GoatPoint>().IsFree = i > 0;
            }

            goat = Obj("Goat", 0, -3, "Idle");
            goat.gameObject.AddComponent<Animator>();
            Set(goat.gameObject.AddComponent<Goat>(), ("jumpPoints", System.Array.ConvertAll(points, p => p.transform)),
                ("animationCurve", new AnimationCurve()));
        });

        // A jump lands on the next free point, point 1 at (3, -3), which then becomes Goated while
        // the goat returns to Idle.
        goat.CurrentStateName = "Jump";
        Host.Run(1);
        Assert.Equal((new Vector3(3, -3, 0), "Idle", "Goated"),
            (goat.transform.position, goat.CurrentStateName, points[1].CurrentStateName));
        // Once point 1 is Occupied the goat moves on by itself within a second to point 2 at (6,
        // -3).
        points[1].CurrentStateName = "Occupied";
        Host.Run(1);
        Assert.Equal((new Vector3(6, -3, 0), "Idle"), (goat.transform.position, goat.CurrentStateName));
        // A further jump ends in the Final state within a single frame.
        goat.CurrentStateName = "Jump";
        Host.RunFrame();
        Assert.Equal("Final", goat.CurrentStateName);
    }

    [Fact]
    public void TheDruidCatchesARunningWorker()
    {
        StartForest(MakeTask("chop", (Worker, 1)), () =>
        {
            var worker = Hand.gameObject;
            // The druid only goes after a worker whose state is listed here, RunToWork.
            Set(worker.AddComponent<DruidTarget>(), ("states", new[] {"RunToWork"}),
                ("capsuleCollider", worker.AddComponent<CapsuleCollider2D>()),
                ("circleCollider", worker.AddComponent<CircleCollider2D>()));
            var druid = Obj("Druid", 0, -4, "Idle");
            Set(druid.gameObject.AddComponent<NewDruid>(), ("collider", druid.gameObject.AddComponent<PolygonCollider2D>()),
                ("idleTime", 0.5f), ("processingTime", 0.5f));
        });
        // The click sends the worker running to the tree, putting it in the state the druid
        // targets.
        Click(Tree);

        // The druid must catch the worker within 2 s of the click.
        Assert.True(Host.RunUntil(() => Hand.GetComponent<LevelObject>().CurrentStateName == "Caught", 2));
        var caughtAt = Hand.transform.position;
        // Two seconds later the task has been dropped: neither the worker nor the tree holds it,
        // Count(Worker) reads 1 and the tree is still a Tree.
        Host.Run(2);
        Assert.Equal((null, null, 1f, "Tree"),
            (Hand.CurrentTask, TreeWork.CurrentTask, Count(Worker), Tree.CurrentStateName));
        // The caught worker stays exactly where it was caught.
        Assert.Equal(caughtAt, Hand.transform.position);
        var agent = Hand.GetComponent<NavGraphAgent>();
        // While caught, its speed is cut to 0.009 and its capsule collider stays enabled; a new
        // click restores the normal speed of 4.
        Assert.Equal((0.009f, true), (agent.Speed, Hand.GetComponent<CapsuleCollider2D>().enabled));
        Click(Tree);
        Assert.Equal(4f, agent.Speed);
    }

    [Fact]
    public void TheHelicopterDropsItsVictimAtTheLandingPoint()
    {
        var copter = Asset<WorkerResource>("copter");
        StartForest(MakeTask("rescue", (copter, 1)), () =>
        {
            Tagged("LandingPoint", -2, -2);
            // The helicopter collects the victim named by the tree's first task, so the tree
            // itself is the object carried.
            Host.SetField(Hire(copter).gameObject.AddComponent<HelicopterComponent>(), "collectVictimTask",
                Tree.CurrentState.Tasks[0]);
        });
        Click(Tree);

        // Within 10 s the tree reaches RunToBase and sits exactly on the landing point at (-2,
        // -2).
        Assert.True(Host.RunUntil(() => Tree.CurrentStateName == "RunToBase", 10));
        Assert.Equal(new Vector3(-2, -2, 0), Tree.transform.position);
    }

    [Fact]
    public void ContactsStopProductionAndChangeStates()
    {
        LevelObject mill = null;
        LevelObject stone = null;
        LevelObject dark = null;
        Animator pallet = null;
        StartForest(MakeTask("chop"), () =>
        {
            stone = Obj("Stone", 0, -6, "Initial");
            stone.gameObject.AddComponent<BullStone>();
            dark = Obj("Dark", 3, -6, "Initial");
            dark.gameObject.AddComponent<DarkBlocker>();
            mill = Obj("Mill", 3, -3, "Idle");
            mill.tag = "BuildingProduction";
            pallet = new GameObject("Pallet").AddComponent<Animator>();
            pallet.transform.SetParent(new GameObject("Conveyor").transform);
            // The mill produces while in the Working state, and the pallet animator under the
            // Conveyor serves as its production point.
            Set(mill.gameObject.AddComponent<ObjectProducerComponent>(), ("_outPosition", Middle), ("_basePosition", Base),
                ("_productionPoint", pallet.transform.parent.gameObject), ("_productionState", "Working"));
            mill.gameObject.AddComponent<PalletController>();
        });
        // Each completed production records the pallet animator's current state string.
        var ends = new List<string>();
        Listen<ObjectProducerEvent>(e =>
        {
            if (e.EventSubtype == ObjectProducerEventType.ProductionCompeted)
            {
                ends.Add(Host.GetField<string>(pallet, "_currentState"));
            }
        });
        // Both raiders start far from the mill at (20, 0), so nothing touches it until they are
        // moved.
        var raiders = new[] {Tagged("Raider", 20, 0), Tagged("Raider", 20, 0)};
        foreach (var raider in raiders)
        {
            raider.AddComponent<MarauderComponent>();
        }

        mill.CurrentStateName = "Working";
        Host.Run(0.5f);
        // The first raider arrives half a second into production and the second one half a second
        // later.
        raiders[0].transform.position = mill.transform.position;
        Host.Run(0.5f);
        raiders[1].transform.position = mill.transform.position;
        Host.Run(0.5f);
        Assert.Equal("StopWorking", mill.CurrentStateName);
        // Production stays paused with Progress reading 0.5 to three places.
        Assert.Equal(0.5, mill.GetComponent<ObjectProducerComponent>().Progress, 3);
        // The mill works again once the last raider has left.
        raiders[0].transform.position = new Vector3(20, 0, 0);
        // With one raider still on the mill it stays stopped.
        Host.RunFrame();
        Assert.Equal("StopWorking", mill.CurrentStateName);
        raiders[1].transform.position = new Vector3(20, 0, 0);
        Host.Run(0.6f);
        Rock.CurrentStateName = "Blocking";
        Host.Run(1);
        // Only after both raiders have left does the mill return to Working, and the recorded
        // pallet states show one production finished and one started.
        Assert.Equal("Working", mill.CurrentStateName);
        Assert.Equal(new[] {"work end", "work"}, ends);

        // The bull lands on the stone at (0, -6) and the light on the dark blocker at (3, -6); one
        // frame of contact puts both in Final.
        Tagged("Bull", 0, -6);
        Tagged("Light", 3, -6);
        Host.RunFrame();
        Assert.Equal(("Final", "Final"), (stone.CurrentStateName, dark.CurrentStateName));
    }
}
