/*
 * Plays tasks through in the forest layout, checking costs, worker movement, rewards, the context
 * menu, paths, refusals and bonuses. Each test builds a fresh level with StartForest, records
 * events through listeners and advances time with RunUntil.
 */
using System.Collections.Generic;
using System.Linq;
using Belmera.Game.Bonuses.LevelObjectBonuses.Speed;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Runner;
using Belmera.Game.NavGraph;
using Belmera.Game.TaskManagement;
using Level;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TaskTests : TaskLevelTest
{
    [Fact]
    public void AClickGivesTheTaskAndAWorkerBringsTheRewardHome()
    {
        // Chop costs 1 worker and 2 wood, so giving 3 wood leaves 1 after the click.
        StartForest(MakeTask("chop", (Worker, 1), (Wood, 2)));
        Give(Wood, 3);
        var seen = new List<string>();
        // Entries are recorded in the order the listeners fire.
        Listen<TaskInQueueEvent>(e => seen.Add(e.EventSubtype + " " + e.Target.Target.CurrentStateName));
        Listen<RunnerBackpackEvent>(e => seen.Add("Backpack " + e.Resources.Single().Count + " " + Count(Gold)));
        Listen<RunnerComponentEvent>(e => seen.Add("Finished " + e.Target.transform.position));

        Click(Tree);

        // Costs are taken at the click, and the worker starts running.
        Assert.Equal((1f, 0f, "RunToWork"), (Count(Wood), Count(Worker), Hand.GetComponent<LevelObject>().CurrentStateName));
        Assert.True(Host.RunUntil(() => Hand.GetComponent<LevelObject>().CurrentStateName == "Idle", 10));
        // The expected order is: arrival at the waypoint (4, 0), the tree turning to Stump, a
        // backpack of 5 while gold is still 0, then arrival home at (-4, 0).
        Assert.Equal(new[] {"Finished (4.00, 0.00, 0.00)", "Completed Stump", "Backpack 5 0", "Finished (-4.00, 0.00, 0.00)"},
            seen);
        Assert.Equal((5f, 1f, null), (Count(Gold), Count(Worker), Hand.CurrentTask));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SeveralTasksOpenTheContextMenu()
    {
        var burn = MakeTask("burn");
        var buttons = new Button[3];
        GameObject menu = null;
        StartForest(MakeTask("chop"), () =>
        {
            // Adding "Ashes" after "burn" keeps both lists aligned; with two tasks, a click opens
            // the menu.
            Tree.CurrentState.Tasks.Add(burn);
            Host.GetField<List<string>>(Tree.CurrentState, "_statesAfterTasks").Add("Ashes");
            menu = new GameObject("Menu");
            menu.SetActive(false);
            menu.AddComponent<CircleLayoutGroup>();
            for (var i = 0; i < 3; i++)
            {
                buttons[i] = new GameObject("Button").AddComponent<Button>();
                buttons[i].transform.SetParent(menu.transform);
            }

            Create<Level.ContextMenu.ContextMenu>("ContextMenu", ("_menu", menu), ("_buttons", buttons));
        });

        Click(Tree);

        // The menu comes first, then the three buttons: two shown for two tasks, the third hidden.
        Assert.Equal(new[] {true, true, true, false}, buttons.Select(b => b.gameObject.activeSelf).Prepend(menu.activeSelf));
        // Rounded, the buttons sit opposite each other at (0, 120) and (0, -120).
        Assert.Equal(new[] {0f, 120f, 0f, -120f}, buttons.Take(2)
            .SelectMany(b => new[] {b.transform.localPosition.x, b.transform.localPosition.y}).Select(Mathf.Round));
        Host.Pointer(buttons[1].gameObject, PointerEvent.Click);
        Assert.Equal((false, burn), (menu.activeSelf, TreeWork.CurrentTask.Task));
        Assert.True(Host.RunUntil(() => Tree.CurrentStateName == "Ashes", 10));
    }

    [Fact]
    public void PathsCostTheirLengthAndBlockedPointsCutThem()
    {
        StartForest(MakeTask("chop"));
        var graphEvents = 0;
        Listen<NavGraphEvent>(e => graphEvents++);
        // A blocking rock cuts Middle, the only link, so the path cost is float.MaxValue and no
        // waypoint is found.
        Rock.CurrentStateName = "Blocking";

        Assert.Equal(float.MaxValue, NavGraph.Instance.GetPath(Base.AffectedEdges, Waypoint.AffectedEdges));
        Assert.Equal((null, float.MaxValue), TreeWork.GetNearestFreeWaypointWithDistance(Base.AffectedEdges, false));
        Rock.CurrentStateName = "Cleared";

        var route = new List<NavGraphPoint>();
        // 2 * sqrt(20), about 8.944.
        var length = 2 * Mathf.Sqrt(20);
        Assert.Equal(length, NavGraph.Instance.GetPath(Base.AffectedEdges, Waypoint.AffectedEdges, route), 4);
        Assert.Equal(new[] {Base, Middle, Waypoint}, route);
        Assert.Equal((Waypoint, length), TreeWork.GetNearestFreeWaypointWithDistance(Base.AffectedEdges, false));
        // One graph event for each of the two rock state changes.
        Assert.Equal(2, graphEvents);
    }

    [Fact]
    public void TasksAreRefusedWhenUnaffordableRestrictedOrBusy()
    {
        var chop = MakeTask("chop", (Worker, 1), (Wood, 2));
        StartForest(chop, () => MakeTooltip());
        var missing = new List<string>();
        Listen<NoResourceEvent>(e => missing.Add(e.Target.name));
        // Only 1 of the 2 wood is there, so the click reports "wood" and charges nothing.
        Give(Wood, 1);

        Click(Tree);

        Assert.Equal(new[] {"wood"}, missing);
        Assert.Equal((1f, 1f, null), (Count(Wood), Count(Worker), TreeWork.CurrentTask));
        Give(Wood, 1);
        // A restricted task is refused even when it is affordable.
        Host.SetField(Config, "_restrictedTasks", new[] {chop});
        Click(Tree);
        Assert.Null(TreeWork.CurrentTask);
        Host.SetField(Config, "_restrictedTasks", new Task[0]);
        // The first click charges 2 wood and the worker; the second finds the tree busy, and
        // nothing more is charged.
        Click(Tree);
        Click(Tree);
        Assert.Equal((0f, 0f), (Count(Wood), Count(Worker)));
    }

    [Fact]
    public void AWorkerSpeedBonusHalvesTheWorkTime()
    {
        // Work time is 2 seconds; the test expects about 1 second with the bonus active.
        StartForest(MakeTask("chop", (Worker, 1)), () => Host.SetField(TreeWork, "_workTime", 2f));
        NewBonus<WorkerSpeedBonus>("Work", 2f, 100f).Activate();

        Click(Tree);

        Assert.True(Host.RunUntil(() => Hand.GetComponent<LevelObject>().CurrentStateName == "Work", 10));
        // Timing starts once the worker is in "Work", so the walk is not counted.
        var start = Time.time;
        Assert.True(Host.RunUntil(() => Tree.CurrentStateName == "Stump", 10));
        Assert.InRange(Time.time - start, 0.9f, 1.1f);
    }

    [Fact]
    public void TheBackpackBonusAlsoGivesTheRewardWhenTheBackpackIsAttachedUntilItsDetach()
    {
        var bonus = NewBonus<RunnerSpeedBonus>("Backpack", 1f, 4f);
        StartForest(MakeTask("chop", (Worker, 1)), () => Create<BackpackBonusController>("Backpack", ("backpackBonus", bonus)));
        var gold = new List<float>();
        Listen<RunnerBackpackEvent>(e => gold.Add(Count(Gold)));
        bonus.Activate();

        Click(Tree);
        Assert.True(Host.RunUntil(() => Hand.CurrentTask == null, 10));
        // Resets the tree so the same task can be given again.
        Tree.CurrentStateName = "Tree";
        Click(Tree);
        Assert.True(Host.RunUntil(() => Hand.CurrentTask == null, 10));

        // Gold is already 5 at the first backpack event, where it was still 0 in the first test,
        // and the total reaches 15 over two chops of 5 each.
        Assert.Equal(new[] {5f, 10f}, gold);
        Assert.Equal(15f, Count(Gold));
        Assert.Empty(Host.Errors);
    }
}
