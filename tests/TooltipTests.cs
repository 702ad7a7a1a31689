/*
 * Checks the tooltip's text, placement, refresh and hide timing for the forest tree. The tree
 * carries a "Tree" state tooltip, and MakeTooltip builds the tooltip UI.
 */
using Belmera.Game.LevelObject.Components.Tooltip;
using Level;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TooltipTests : TaskLevelTest
{
    /// <summary>
    /// {0} is the colour of the wood count; the worker cost shows only its sprite.
    /// </summary>
    private const string Chop = "Chop the tree. <sprite=\"worker\" index=0>\n<sprite=\"wood\" index=0><color=#{0}>2</color>\n" +
                                "+<sprite=\"gold\" index=0><color=#2B8E05>5</color>";

    private readonly TooltipComponent.TooltipState _tip = new TooltipComponent.TooltipState();

    private static string Text => Tooltip.Instance.GetComponentInChildren<TextMeshProUGUI>(true).text;
    /// <summary>
    /// Hides the base member of the same name.
    /// </summary>
    private new static bool Shown => Tooltip.Instance.gameObject.activeSelf;

    private void StartWood()
    {
        StartForest(MakeTask("chop", (Worker, 1), (Wood, 2)), () =>
        {
            MakeTooltip();
            Set(_tip, ("_stateName", "Tree"), ("_tooltipText", "tree_tooltip"));
            Host.SetField(Tree.gameObject.AddComponent<TooltipComponent>(), "_states", new[] {_tip});
        });
    }

    [Fact]
    public void APressShowsTheTaskTooltipWhichRefreshes()
    {
        StartWood();
        Give(Wood, 3);

        Click(Tree);
        Host.RunFrame();

        // 3 wood minus the 2 charged leaves 1, short of 2, so the count shows red.
        Assert.Equal((true, string.Format(Chop, Tooltip.RED_COLOR)), (Shown, Text));
        Assert.Equal(new Vector3(752, 504, 0), Tooltip.Instance.transform.position);
        Give(Wood, 1);
        // One more wood makes 2, and the text refreshes to the normal colour.
        Assert.Equal(string.Format(Chop, Tooltip.NORMAL_COLOR), Text);
        Host.MouseMove(Vector2.zero);
        Assert.False(Shown);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TooltipFormsAndHiding()
    {
        StartWood();
        // With every task restricted, the state tooltip is shown instead of a task.
        Host.SetField(Config, "_restrictedTasks", Tree.CurrentState.Tasks);
        Click(Tree);
        Assert.Equal("An old tree.\nLeave it.", Text);

        Host.SetField(Config, "_restrictedTasks", new object[0]);
        Give(Wood, 1);
        Click(Tree);
        // 1 wood held against a cost of 2 gives a shortfall of 1.
        const string shortfall = "Not enough resources:<sprite=\"worker\" index=0>\n<sprite=\"wood\" index=0><color=#C81200>1</color>";
        Assert.Equal(shortfall, Text);
        Host.Run(0.3f);
        // A resource change keeps the form and the hide timed from the opening.
        Give(Gold, 1);
        Assert.Equal(shortfall, Text);
        // After 0.9 seconds it is still shown and after 1.1 it is hidden, so the change at 0.3 did
        // not restart the timer.
        Host.Run(0.6f);
        Assert.True(Shown);
        Host.Run(0.2f);
        Assert.False(Shown);

        Tree.transform.position = new Vector3(8, 5, 0);
        Tooltip.Instance.Show(Tree, "far");
        Host.RunFrame();
        Assert.Equal(new Vector3(312, 234, 0), Tooltip.Instance.transform.localPosition);
        // Adds the 100 gold of the level goal; the tooltip is expected to hide.
        Give(Gold, 100);
        Assert.False(Shown);

        Host.MouseMove(new Vector2(100, 200));
        Tooltip.Instance.Show("tree_tooltip");
        // A text-only Show is placed 5 pixels above the mouse.
        Assert.Equal((new Vector3(100, 205, 0), true), (Tooltip.Instance.transform.position, Shown));
        Host.Run(1.1f);
        Assert.False(Shown);
    }
}
