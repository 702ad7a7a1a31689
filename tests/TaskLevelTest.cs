/*
 * Builds level scenes for the task tests. StartLevel makes a config whose goal of 100 gold is
 * unmet, puts a "Main Base" point at (-4, 0), runs the test's builder and then runs frames until
 * the level reports started. StartForest adds a fixed layout on top: a rock, the graph path
 * Base–Middle–Waypoint, a workable tree and one worker. The other helpers create graph points,
 * tasks with costs, level objects with per-state tasks and workers, setting private fields by
 * name. They also read resource counts, click objects at their screen positions and subscribe to
 * events.
 */
using System;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Runner;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.LevelObject.Components.Worker;
using Belmera.Game.NavGraph;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Level;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A started level: a camera, a level whose goal (100 gold) is unmet, the Main Base at (-4, 0).
/// </summary>
public abstract class TaskLevelTest : LevelSceneTest
{
    /// <summary>
    /// Loaded in the constructor, so they exist before any level starts.
    /// </summary>
    protected readonly WorkerResource Worker;
    protected readonly Resource Wood;
    protected readonly Resource Gold;
    protected ValderaLevelConfig Config;
    protected NavGraphPoint Base;
    protected NavGraphPoint Middle;
    protected NavGraphPoint Waypoint;
    protected LevelObject Rock;
    protected LevelObject Tree;
    protected WorkComponent TreeWork;
    protected WorkerComponent Hand;

    protected TaskLevelTest()
    {
        Worker = Asset<WorkerResource>("worker");
        Wood = Asset<Resource>("wood");
        Gold = Asset<Resource>("gold");
    }

    /// <summary>
    /// Starts the level with its Main Base and the test's objects, and runs until it has started.
    /// </summary>
    protected void StartLevel(Action build)
    {
        Config = LevelConfig(Goal(Gold, 100), new LevelGoal[0]);
        StartLevelScene(Config, () =>
        {
            Base = Point("Base", -4, 0);
            // The tag is set before the builder runs; workers are hired on this same spot.
            Base.tag = "Main Base";
            build();
        });
        Host.RunUntil(() => Belmera.Game.Level.Level.Instance.Started);
    }

    /// <summary>
    /// A tree at (4, 1) whose task leads to Stump (5 gold), worked from (4, 0), reached through
    /// (0, 2), which the rock blocks while Blocking; one worker.
    /// </summary>
    protected void StartForest(Task chop, Action build = null)
    {
        StartLevel(() =>
        {
            // Rock starts "Cleared", its first state; Middle counts as blocked only while the rock
            // is "Blocking".
            Rock = Obj("Rock", 0, 5, "Cleared,Blocking");
            // Each leg is sqrt(20): (-4, 0) to (0, 2) and (0, 2) to (4, 0) both differ by 4 and 2,
            // so the route is about 8.94 long.
            Middle = Point("Middle", 0, 2, Base);
            Set(Middle, ("_blocker", Rock), ("_blockingStates", new[] {"Blocking"}));
            Waypoint = Point("Waypoint", 4, 0, Middle);
            // In state "Tree" the tree offers chop, which leads to "Stump".
            Tree = Obj("Tree", 4, 1, "Tree,Stump", ("Tree", chop, "Stump"));
            TreeWork = Tree.gameObject.AddComponent<WorkComponent>();
            // Reaching "Stump" is rewarded with 5 gold; the worker works from Waypoint.
            Set(TreeWork, ("_waypoints", new[] {Waypoint}), ("_rewardStates", new[] {"Stump"}),
                ("_rewards", new[] {new ResourceValue {Resource = Gold, Count = 5}}));
            Hand = Hire(Worker);
            build?.Invoke();
        });
    }

    protected static NavGraphPoint Point(string name, float x, float y, params NavGraphPoint[] neighbours)
    {
        var point = Create<NavGraphPoint>(name, ("_neighbours", neighbours));
        point.transform.position = new Vector3(x, y, 0);
        return point;
    }

    protected static Task MakeTask(string name, params (Resource resource, float count)[] costs)
    {
        // The description is "task_" plus the name, and each (resource, count) pair becomes one
        // TaskCost.
        return Asset<Task>(name, ("_taskDescription", "task_" + name), ("_costs", costs.Select(c =>
        {
            var cost = new TaskCost();
            Set(cost, ("_resource", c.resource), ("_resourceCount", c.count));
            return cost;
        })));
    }

    /// <summary>
    /// A level object with a collider, in the first of its states; tasks are (state, task, after).
    /// </summary>
    protected static LevelObject Obj(string name, float x, float y, string states,
        params (string state, Task task, string after)[] tasks)
    {
        // The first listed state is current. Each state gets its tasks and after-states from the
        // matching tuples in the same order, so entry i of both lists belongs together.
        var levelObject = Create<LevelObject>(name, ("_currentStateName", states.Split(',')[0]), ("_states",
            states.Split(',').Select(stateName =>
            {
                var state = new LevelObjectState();
                var offered = tasks.Where(t => t.state == stateName).ToList();
                Set(state, ("_name", stateName), ("_tasks", offered.Select(t => t.task)),
                    ("_statesAfterTasks", offered.Select(t => t.after)));
                return state;
            })));
        levelObject.transform.position = new Vector3(x, y, 0);
        // The collider lets the clicks of Click hit the object.
        levelObject.gameObject.AddComponent<BoxCollider2D>();
        return levelObject;
    }

    protected static WorkerComponent Hire(WorkerResource kind)
    {
        // A worker is a level object in state "Idle" at the base position, named after its
        // resource.
        var worker = Obj(kind.name, -4, 0, "Idle").gameObject;
        worker.AddComponent<RunnerComponent>();
        worker.AddComponent<NavGraphAgent>();
        var component = worker.AddComponent<WorkerComponent>();
        Host.SetField(component, "_resource", kind);
        return component;
    }

    protected static float Count(Resource resource)
    {
        return Belmera.Game.Level.Level.Instance.GetResourceCount(resource);
    }

    protected static void Click(Component component)
    {
        // Needs the main camera to turn the world position into a screen point.
        Host.MouseClick(Camera.main.WorldToScreenPoint(component.transform.position));
    }

    protected static void Listen<T>(Action<T> listener)
    {
        EventManager.Instance.AddEventListener(listener);
    }

    /// <summary>
    /// The tooltip in a 1024x768 canvas over the screen, with 200x100 backgrounds.
    /// </summary>
    protected static void MakeTooltip()
    {
        var canvas = new GameObject("Canvas").AddComponent<Canvas>();
        // Sized 1024x768 and positioned at half that size.
        canvas.transform.position = new Vector3(512, 384, 0);
        ((RectTransform) canvas.transform).sizeDelta = new Vector2(1024, 768);
        var tooltip = new GameObject("Tooltip");
        tooltip.transform.SetParent(canvas.transform);
        tooltip.AddComponent<Image>();
        new GameObject("Text").AddComponent<TextMeshProUGUI>().transform.SetParent(tooltip.transform);
        // A 200x100 sprite with a centred pivot at 100 pixels per unit, used for all three
        // backgrounds.
        var sprite = Sprite.Create(new Texture2D(200, 100), new Rect(0, 0, 200, 100), Vector2.one / 2, 100);
        Host.SetField(tooltip.AddComponent<Tooltip>(), "_sprites", new[] {sprite, sprite, sprite});
    }
}
