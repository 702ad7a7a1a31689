/*
 * A hero that the druid's shot can hit. IsTarget checks whether its current state is in the
 * configured list and that it is not excluded. Catch puts it into the caught state, cancels the
 * work tied to it and nearly stops its agent. Catch also switches it to the capsule collider and
 * raises TargetCaughtHandler. A state-change listener switches back to the circle collider in any
 * other state.
 */
using Belmera.Utils.Singleton;
using Belmera.Utils;
using System.Linq;
using UnityEngine;
using Belmera.Game.LevelObject.Components.Worker;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using System.Collections.Generic;

/// <summary>
/// Цель, в которую может попасть выстрел 
/// </summary>
public class DruidTarget : MonoBehaviour
{
    public static System.Action TargetCaughtHandler;

    [Header("Герой не должен подвергаться обстрелу")]
    [SerializeField]
    private bool isNotTarget;

    [SerializeField]
    private string catchedState = "Caught";

    private bool isWorker;

    [SerializeField]
    private List<string> states;

    [SerializeField]
    private CapsuleCollider2D capsuleCollider;

    [SerializeField]
    private CircleCollider2D circleCollider;

    private LevelObject levelObject;
    private void OnEnable()
    {
        levelObject = GetComponent<LevelObject>();
        if (GetComponent<Belmera.Game.LevelObject.Components.Runner.RunnerComponent>())
        {
            // The flag is set only when a RunnerComponent is present; it is never reset to false
            // here.
            isWorker = true;
        }
        // The listener is added on every enable and removed on disable.
        SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }

    private void OnDisable()
    {
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }

    private void OnLevelObjectEvent(LevelObjectEvent obj)
    {
        // Only state changes of this object's own LevelObject are handled.
        if(obj.Target.GetInstanceID() == levelObject.GetInstanceID())
        {
            if(obj.EventSubtype == LevelObjectEventType.LevelObjectCurrentStateChanged)
            {
                // Any state other than the caught one restores the circle collider and turns off
                // the capsule.
                if(levelObject.CurrentStateName != catchedState)
                {
                    capsuleCollider.enabled = false;
                    circleCollider.enabled = true;

                    // Any state whose name contains "RunTo" sets the agent speed back to 4.
                    if (levelObject.CurrentStateName.Contains("RunTo"))
                    {
                        GetComponent<Belmera.Game.NavGraph.NavGraphAgent>().Speed = 4;
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Может ли герой поблагать в этом состоянии
    /// </summary>
    /// <returns></returns>
    public bool IsTarget()
    {
        string state = levelObject.CurrentStateName;
        // Both conditions must hold: the state is listed and the hero is not excluded.
        return states.Contains(state) && !isNotTarget ;
    }

    public bool IsWorker()
    {
        return isWorker;
    }

    /// <summary>
    /// Поймать в кадр
    /// </summary>
    public void Catch()
    {
        // The state is set before anything else, so the state-change listener sees the caught
        // state and leaves the colliders alone.
        levelObject.CurrentStateName = catchedState;

        WorkerComponent worker = gameObject.GetComponent<WorkerComponent>();
        if (worker != null && levelObject)
        {
            var task = worker.CurrentTask;

            var works = GameObject.FindObjectsOfType<WorkComponent>();
            foreach (var item in works)
            {
                // Every WorkComponent in the scene whose current task is the worker's task, or
                // lists this worker among its workers, has that task cancelled through the
                // TaskManager.
                if(item.CurrentTask == task || (item.CurrentTask != null && item.CurrentTask.Workers.Contains(worker)))
                {
                    SceneSingleton<Belmera.Game.TaskManagement.TaskManager>.Instance.CancelTask(item.CurrentTask);
                }
            }
        }

        // Nearly stops the agent; in this class only a later "RunTo" state raises the speed again.
        GetComponent<Belmera.Game.NavGraph.NavGraphAgent>().Speed = 0.009f;
        capsuleCollider.enabled = true;
        circleCollider.enabled = false;
        // Listeners are notified after the state, colliders and speed are already set.
        TargetCaughtHandler?.Invoke();
    }
}
