/*
 * Tests the bonus system in a level scene: a BonusButton that attaches a timed runner-speed bonus
 * and then cools down, a button whose bonus is on the level's restricted list, and a
 * PassiveBonusController that picks a tier from the hidden objects found and applies it when the
 * level goal is met. Each test builds its objects inside StartLevel, records BonusEvent
 * notifications as "name subtype" strings, then advances the clock with Host.Run and checks
 * speeds, event order and button interactability.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.Bonuses;
using Belmera.Game.Bonuses.LevelObjectBonuses.Speed;
using Belmera.Game.NavGraph;
using Level.Bonuses;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BonusTests : LevelSceneTest
{
    /// <summary>
    /// Builds a Button carrying a BonusButton whose private _bonus and _cooldown fields are written
    /// by name; the timings in the tests show the cooldown is in seconds.
    /// </summary>
    private static Button NewButton(Bonus bonus, float cooldown)
    {
        var button = Create<Button>("Button");
        Host.SetField(button.gameObject.AddComponent<BonusButton>(), "_bonus", bonus);
        Host.SetField(button.GetComponent<BonusButton>(), "_cooldown", cooldown);
        return button;
    }

    /// <summary>
    /// Returns a live list that the listener keeps appending to for the rest of the test, so only
    /// events raised after this call are recorded.
    /// </summary>
    private static List<string> BonusEvents()
    {
        var events = new List<string>();
        EventManager.Instance.AddEventListener<BonusEvent>(e => events.Add(e.Target.name + " " + e.EventSubtype));
        return events;
    }

    [Fact]
    public void BonusButtonSpeedsRunnersWhileItsBonusIsAttachedThenCoolsDownAndARestrictedOneStaysOff()
    {
        // Passed to StartLevel as restricted, so the button built on it must stay non-interactable
        // for the whole test.
        var restricted = NewBonus<WorkerSpeedBonus>("Work", 2f);
        NavGraphAgent runner = null;
        Button button = null, off = null;
        StartLevel(() =>
        {
            runner = Create<NavGraphAgent>("Runner", ("_speed", 4f));
            // The third argument, 5, is how long the bonus stays attached, as the detach after 5.1
            // s shows.
            button = NewButton(NewBonus<RunnerSpeedBonus>("Run", 1.5f, 5f), 10f);
            off = NewButton(restricted, 10f);
        }, restricted: new Bonus[] {restricted});
        var events = BonusEvents();

        Host.Pointer(button.gameObject, PointerEvent.Click);
        // One click both attaches and activates the bonus; the second subtype string is the game's
        // own event name and is compared as is.
        Assert.Equal(new[] {"Run Attach", "Run Активировался"}, events);
        // Runner speed 4 times the bonus factor 1.5 gives 6, and the pressed button turns
        // non-interactable at once.
        Assert.Equal((6f, 1.5f, false), (runner.Speed, runner.SpeedBonus, button.interactable));
        // 5.1 s passes the 5 s duration, so the bonus detaches and speed falls back to 4 with
        // factor 1.
        Host.Run(5.1f);
        Assert.Equal("Run Detach", events[2]);
        Assert.Equal((4f, 1f, false), (runner.Speed, runner.SpeedBonus, off.interactable));
        // The 10 s cooldown counts from the click: at 5.1 + 4.7 = 9.8 s the button is still off,
        // and after 0.3 s more (10.1 s) it is on again.
        Host.Run(4.7f);
        Assert.False(button.interactable);
        Host.Run(0.3f);
        Assert.True(button.interactable);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PassiveBonusesOfTheTierFoundOverNActivateWhenATriggerIsMetAndThePanelShowsThatTier()
    {
        var hidden = new[] {NewResource("HiddenObject1", true), NewResource("HiddenObject2", true), NewResource("HiddenObject3", true)};
        var speed = new[] {NewBonus<RunnerSpeedBonus>("S1", 1.1f), NewBonus<RunnerSpeedBonus>("S2", 1.2f)};
        var work = new[] {NewBonus<WorkerSpeedBonus>("W1", 1.1f), NewBonus<WorkerSpeedBonus>("W2", 1.5f)};
        var stone = NewResource("Stone");
        GameObject indicator = null;
        Button button = null;
        TextMeshProUGUI counter = null, text = null;
        StartLevel(() =>
        {
            // The saved profile already counts HiddenObject1 as found, so giving the other two
            // during play brings the total to 3.
            ActivateProfile().SavePersistentResourceCount("HiddenObject1", 1f);
            indicator = new GameObject("Indicator");
            indicator.SetActive(false);
            button = NewButton(NewBonus<RunnerSpeedBonus>("Other", 1f, 100f), 10f);
            Create<PassiveBonusController>("Passive", ("n", 3), ("hiddenObjects", hidden), ("taskCompletedIndicator", indicator),
                ("speedBonuses", speed), ("workSpeedBonuses", work), ("cooldownResuceFactor", new[] {1f, 4f}));
            Create<HiddenObjectBonusPanel>("Panel", ("n", 3), ("counter", counter = Create<TextMeshProUGUI>("Counter")),
                ("description", text = Create<TextMeshProUGUI>("Text")),
                ("speedBonuses", speed), ("workSpeedBonuses", work));
        }, new[] {Goal(stone, 1)});
        // Pressing first starts the button's 10 s cooldown, so the later checks can see that
        // cooldown shortened when the passive bonus activates.
        Host.Pointer(button.gameObject, PointerEvent.Click);
        Give(hidden[1], 1f);
        Give(hidden[2], 1f);
        Host.Run(2f);
        // Three found over n = 3 selects the second entry of each tier array: S2 (1.2, +20%) and
        // W2 (1.5, +50%).
        Assert.Equal(("Bonus: +20% move speed, +50% work speed", "3/50"), (text.text, counter.text));
        // Finding an object again does not raise the tier.
        Give(hidden[1], 1f);
        Give(hidden[2], 1f);
        Give(hidden[2], 1f);
        // Subscribed only after the hidden objects are given, so just the events of meeting the
        // goal are recorded.
        var events = BonusEvents();

        // Meeting the single Stone goal is the trigger: only the chosen tier's two bonuses attach
        // and activate, and the indicator turns on.
        Give(stone, 1f);
        Assert.Equal(new[] {"S2 Attach", "S2 Активировался", "W2 Attach", "W2 Активировался"}, events);
        Assert.True(indicator.activeSelf);
        // At activation 8 s of the 10 s cooldown remain; divided by this tier's factor 4 that
        // leaves 2 s, matching off at 1.9 s and on at 2.1 s.
        Host.Run(1.9f);
        Assert.False(button.interactable);
        Host.Run(0.2f);
        Assert.True(button.interactable);
    }
}
