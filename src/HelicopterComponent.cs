/*
 * Carries a victim to the scene's landing point. When a queued task equal to collectVictimTask
 * completes, that task's target is remembered. When this helicopter's runner next reports
 * StateFinished, the victim is moved to the landing point, set to "RunToBase" and forgotten.
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Runner;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using UnityEngine;

public class HelicopterComponent : MonoBehaviour
{
    [SerializeField] Task collectVictimTask;
    Transform landingPoint;
    GameObject victim;

    string LandingPointTag = "LandingPoint";

    private void OnEnable()
    {
        // An object tagged "LandingPoint" must exist when the component is enabled, because its
        // transform is read here.
        landingPoint = GameObject.FindGameObjectWithTag(LandingPointTag).transform;
        SceneSingleton<EventManager>.Instance.AddEventListener<TaskInQueueEvent>(OnTaskEvent);
        SceneSingleton<EventManager>.Instance.AddEventListener<RunnerComponentEvent>(OnRunnerComponentEvent);
    }

    private void OnRunnerComponentEvent(RunnerComponentEvent obj)
    {
        // Runner events are ignored while no victim is held, so no drop-off happens before a
        // pick-up.
        if (victim == null) {
            return;
        }
        if (obj.EventSubtype == RunnerComponentEventType.StateFinished)
            if (obj.Target.gameObject == gameObject) {
                DropOff();
            }
    }

    private void OnDisable()
    {
        // The null-conditional skips removal when the manager instance is already gone.
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<TaskInQueueEvent>(OnTaskEvent);
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<RunnerComponentEvent>(OnRunnerComponentEvent);
    }

    private void OnTaskEvent(TaskInQueueEvent taskInQueueEvent)
    {
        if (taskInQueueEvent.EventSubtype == TaskManagerEventType.Completed &&
                taskInQueueEvent.Target.Task == collectVictimTask) {
            PickUp(taskInQueueEvent.Target);
        }

    }

    private void PickUp(TaskInQueue obj)
    {
        Debug.Log("PickUp");
        victim = obj.Target.gameObject;
    }

    private void DropOff()
    {
        Debug.Log("DropOff");
        victim.transform.position = landingPoint.position;
        victim.GetComponent<LevelObject>().CurrentStateName = "RunToBase";
        victim = null;
    }
}
