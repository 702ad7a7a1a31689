/*
 * Tracks whether a unit is boosted and whether it is inside a portal as a four-state machine. It
 * changes the agent's speed and animation as Portal and PortalFilled call Enter and Exit and as
 * runner speed bonuses start and stop. Entering raises speed and exiting restores the speed saved
 * for the current boost state. Bonus events switch between boosted and plain states without
 * setting the speed.
 */
using System;
using Belmera.Common.Events;
using Belmera.Game.Bonuses;
using Belmera.Game.Bonuses.LevelObjectBonuses.Speed;
using Belmera.Game.NavGraph;
using Belmera.Utils.Singleton;
using UnityEngine;

public class PortalableUnit : MonoBehaviour
{
    private const int MAX_SPEED = 8;
    private NavGraphAgent agent;
    private Animator animator;

    enum UnitState
    {
        Normal,
        Boosted,
        InPortal,
        BoostedInPortal
    }

    private UnitState state;

    /// <summary>
    /// Only moves into or out of a portal change the animation, hiding the unit on entry and
    /// resuming the run on exit; boost changes play nothing.
    /// </summary>
    private UnitState State
    {
        get => state;
        set
        {
            if (state == UnitState.Normal && value == UnitState.InPortal ||
                state == UnitState.Boosted && value == UnitState.BoostedInPortal)
            {
                animator.Play("Invisible");
            }

            if (state == UnitState.InPortal && value == UnitState.Normal ||
                state == UnitState.BoostedInPortal && value == UnitState.Boosted)
            {
                animator.Play("Run");
            }

            state = value;
        }
    }

    private void Start()
    {
        normalSpeed = 0;
        boostedSpeed = 0;

        agent = GetComponent<NavGraphAgent>();
        animator = GetComponent<Animator>();
        normalSpeed = agent.Speed;
        EventManager.Instance.AddEventListener<BonusEvent>(OnBonusEvent);
    }

    private void OnDestroy()
    {
        EventManager.Instance?.RemoveEventListener<BonusEvent>(OnBonusEvent);
    }

    private void OnBonusEvent(BonusEvent obj)
    {
        if (!(obj.Target is RunnerSpeedBonus)) return;
        switch (obj.EventSubtype)
        {
            case BonusEventType.Активировался:
                switch (State)
                {
                    case UnitState.Normal:
                        State = UnitState.Boosted;
                        // Recorded only the first time, so later activations reuse the first
                        // boosted speed.
                        if (boostedSpeed == 0)
                        {
                            boostedSpeed = agent.Speed;
                        }
                        break;
                    case UnitState.InPortal:
                        State = UnitState.BoostedInPortal;
                        // The agent runs at portal speed here, so the boosted speed is taken from
                        // the normal one.
                        if (boostedSpeed == 0)
                        {
                            // For example, a normal speed of 4 with bonus 1.5 stores 6, which Exit
                            // restores.
                            boostedSpeed = normalSpeed * agent.SpeedBonus;
                        }
                        break;
                }

                break;
            // Any other subtype ends the boost but keeps the portal state, and the speed is not
            // changed here.
            default:
                switch (State)
                {
                    case UnitState.Boosted:
                        State = UnitState.Normal;
                        break;
                    case UnitState.BoostedInPortal:
                        State = UnitState.InPortal;
                        break;
                }
                break;
        }
    }

    float normalSpeed;
    float boostedSpeed;

    public void Enter()
    {
        // Enter on a unit already in a portal does nothing.
        switch (State)
        {
            case UnitState.Normal:
                // A plain unit runs at the fixed cap of 8 inside a portal, and normalSpeed, taken
                // in Start, is restored on exit.
                agent.Speed = MAX_SPEED;

                State = UnitState.InPortal;
                break;
            case UnitState.Boosted:
                boostedSpeed = agent.Speed;
                // Boosted speed is multiplied again and capped: speed 5 with bonus 1.5 gives 7.5,
                // while speed 6 gives 9, which is cut to 8.
                agent.Speed = Math.Min(MAX_SPEED, agent.SpeedBonus * agent.Speed);
                State = UnitState.BoostedInPortal;
                break;
        }
    }

    public void Exit()
    {
        switch (State)
        {
            case UnitState.InPortal:
                agent.Speed = normalSpeed;

                State = UnitState.Normal;
                break;
            case UnitState.BoostedInPortal:
                agent.Speed = boostedSpeed;

                State = UnitState.Boosted;
                break;
        }
    }
}
