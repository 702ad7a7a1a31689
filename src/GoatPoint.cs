/*
 * Tracks whether a jump point can take a goat, and passes the goat on. IsFree follows this point's
 * own LevelObject state changes. Once the point turns "Occupied" while holding a goat, that goat
 * is sent to "Jump". Goat calls SetGoat when it lands here and SetFree when a cyclic goat leaves.
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Utils.Singleton;
using UnityEngine;

public class GoatPoint : MonoBehaviour
{
    public bool IsFree;
    LevelObject levelObject;
    LevelObject goat;

    private void OnEnable()
    {
        levelObject = GetComponent<LevelObject>();
        SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }

    private void OnDisable()
    {
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }

    private void OnLevelObjectEvent(LevelObjectEvent obj)
    {
        if (levelObject == null) {
            return;
        }

        // Events for other level objects are ignored, so each point reacts only to changes of its
        // own state.
        if (obj.Target.GetInstanceID() != levelObject.GetInstanceID()) {
            return;
        }

        IsFree = levelObject.CurrentStateName == "Free" ||
            levelObject.CurrentStateName == "WaitWorker";

        if (levelObject.CurrentStateName == "Occupied" && goat) {
            goat.CurrentStateName = "Jump";
        }
    }

    public void SetGoat(LevelObject goat)
    {
        this.goat = goat;

        if (levelObject.CurrentStateName == "Free") {
            levelObject.CurrentStateName = "Goated";
        }
        else if (levelObject.CurrentStateName == "Occupied") {
            goat.CurrentStateName = "Jump";
        }
    }

    public void SetFree()
    {
        if (levelObject.CurrentStateName == "Goated") {
            levelObject.CurrentStateName = "Free";
            goat = null;
        }
    }
}
