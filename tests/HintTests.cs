/*
 * Tests the on-map hints around the forest tree's chop task. CheckTaskAvailable shows the tree's
 * sprite as ready or lacking resources, hides it while the rock blocks the way and switches itself
 * off in the final Stump state, and an UpgradeIndicator badge is placed above the tree through its
 * UI element positions. The second test checks that glows, quest marks, a state view and scaling
 * follow the tree's state and that game mode 2 hides the hint. StartTree builds the task needing 2
 * Wood and adds the hint before each test's own setup runs.
 */
using System.Linq;
using Belmera.Common.Profiles;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.UIElementsPositions;
using Belmera.Utils.Cache;
using Level;
using Profile;
using Belmera.Game.TaskManagement;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HintTests : TaskLevelTest
{
    /// <summary>
    /// Two separate sprites let each assertion tell whether the ready or the no-resources image is
    /// shown.
    /// </summary>
    private readonly Sprite _yes = Sprite.Create(null, default, default);
    private readonly Sprite _no = Sprite.Create(null, default, default);
    private Task _chop;
    private SpriteRenderer _hint;

    private void StartTree(System.Action build)
    {
        _chop = MakeTask("chop", (Wood, 2));
        StartForest(_chop, () =>
        {
            _hint = Tree.gameObject.AddComponent<SpriteRenderer>();
            Set(Tree.gameObject.AddComponent<CheckTaskAvailable>(), ("spriteAvailable", _yes), ("spriteNoResources", _no),
                ("spriteRenderer", _hint), ("finalStateName", "Stump"));
            // Runs inside the forest setup after the hint is in place, so each test's objects can
            // refer to it.
            build();
        });
    }

    [Fact]
    public void HintsAndBadgesFollowReachAndCosts()
    {
        StartTree(() =>
        {
            Rock.CurrentStateName = "Blocking";
            var icon = new GameObject("Badge");
            icon.SetActive(false);
            // The badge template starts inactive; the drawer's copy is the one found and checked
            // below.
            icon.AddComponent<CachablePrefab>();
            Set(icon.AddComponent<UpgradeIndicator>(), ("_image", icon.AddComponent<Image>()), ("_activeSprite", _yes),
                ("_inactiveSprite", _no));
            var position = new UIElementPosition();
            // The badge is placed 2 units above the tree.
            Set(position, ("_element", icon), ("_elementPosition", new Vector3(0, 2, 0)));
            Host.SetField(Tree.gameObject.AddComponent<UIElementsPositionsComponent>(), "_positions", new[] {position});
            Create<UpgradeIndicatorDrawer>("Drawer", ("_icon", icon), ("_tasks", new[] {_chop}));
        });

        // From the start: the tree's hint is hidden while the rock bars its way, and it has a badge.
        Host.RunFrame();
        var badge = Object.FindObjectsOfType<UpgradeIndicator>().Single().GetComponent<Image>();
        // With the rock blocking, the hint is hidden and the badge already shows the no-resources
        // sprite at its screen position.
        Assert.Equal((false, _no, new Vector3(752, 564, 0)), (_hint.enabled, badge.sprite, badge.transform.position));
        Rock.CurrentStateName = "Cleared";
        // One of the two Wood needed: with the rock cleared the hint shows again, but both images
        // stay on the no-resources sprite.
        Give(Wood, 1);
        Assert.Equal((true, _no, _no), (_hint.enabled, _hint.sprite, badge.sprite));
        // The second Wood meets the cost, so hint and badge switch to the ready sprite.
        Give(Wood, 1);
        Assert.Equal((_yes, _yes), (_hint.sprite, badge.sprite));
        // Blocking the path again turns the badge back to the no-resources sprite even though the
        // Wood is there.
        Rock.CurrentStateName = "Blocking";
        Assert.Equal(_no, badge.sprite);
        // The final state hides the hint and the badge and disables CheckTaskAvailable.
        Tree.CurrentStateName = "Stump";
        Assert.Equal((false, false, false),
            (_hint.enabled, badge.gameObject.activeSelf, Tree.GetComponent<CheckTaskAvailable>().enabled));
        // Entering Tree twice and running a frame must still leave exactly one badge, so
        // re-entering the state adds no duplicates.
        Tree.CurrentStateName = "Tree";
        Tree.CurrentStateName = "Tree";
        Host.RunFrame();
        Assert.Single(Object.FindObjectsOfType<UpgradeIndicator>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GlowsMarksViewsAndScalesFollowTheStateAndHardModeHidesTheHint()
    {
        LevelObject[] trees = null;
        var glow = new Material(Shader.Find("glow"));
        var plain = new Material(Shader.Find("plain"));
        Text view = null;
        QuestMarkDrawer marks = null;
        StartTree(() =>
        {
            // Per the test name, game mode 2 is hard mode, in which the hint stays hidden.
            ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().GameMode = 2;
            // Four more trees at x = 0 to 3, y = 3, each with the chop task leading to Stump, plus
            // the main tree make five.
            trees = Enumerable.Range(0, 4).Select(i => Obj("Tree", i, 3, "Tree", ("Tree", _chop, "Stump"))).Prepend(Tree)
                .ToArray();
            foreach (var tree in trees)
            {
                Set(tree.gameObject.AddComponent<AdvancedHighlight>(), ("_advancedMaterial", glow), ("_highlightMaterial", plain),
                    ("_boundingRenderer", tree == Tree ? _hint : tree.gameObject.AddComponent<SpriteRenderer>()));
            }

            marks = Create<QuestMarkDrawer>("Marks", ("questIcon", new GameObject("Mark")));
            Host.SetField(Tree.gameObject.AddComponent<QuestObjectComponent>(), "hideInStates", new[] {"Tree"});
            Set(Tree.gameObject.AddComponent<ScalableObject>(), ("targetState", "Stump"), ("targetScale", Vector3.one * 2));
            view = Create<Text>("View");
            Host.SetField(view.gameObject.AddComponent<LevelObjectView>(), "levelObject", Tree);
        });
        // With one-second frames, 31 s of play is 31 frames.
        Host.FrameTime = 1;
        Host.Run(31);

        // Five trees can glow, but only four glow at once, and all five renderers use the glow
        // material.
        Assert.Equal(4, AdvancedHighlight.ConcurrentGlows);
        Assert.Equal(4, trees.Count(tree => Host.GetField<bool>(tree.GetComponent<AdvancedHighlight>(), "_glow")));
        Assert.All(trees, tree => Assert.Equal(glow, tree.GetComponent<SpriteRenderer>().sharedMaterial));
        // Deactivating one glowing tree other than the main one drops the concurrent count to 3.
        trees.Skip(1).First(tree => Host.GetField<bool>(tree.GetComponent<AdvancedHighlight>(), "_glow")).gameObject.SetActive(false);
        Assert.Equal(3, AdvancedHighlight.ConcurrentGlows);
        var mark = marks.transform.GetChild(0).gameObject;
        // The mark is hidden in the state the tree starts in, and the view shows that state.
        Assert.Equal((false, false, "Tree"), (mark.activeSelf, _hint.enabled, view.text));
        // Reaching Stump puts the plain material on the hint renderer, shows the mark, updates the
        // view text and scales the tree to 2.
        Tree.CurrentStateName = "Stump";
        Assert.Equal((plain, true), (_hint.sharedMaterial, mark.activeSelf));
        Assert.Equal(("Stump", Vector3.one * 2), (view.text, Tree.transform.localScale));
    }
}
