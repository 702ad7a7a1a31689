/*
 * Shows a sprite on a level object that tells whether the first task of its current state can be
 * done or lacks resources. If the level has not started yet, setup waits for the LevelStart event.
 * In Hard game mode the indicator stays hidden and the component turns itself off. Otherwise any
 * resource value change, and any state change of this object, re-evaluates the sprite. Reaching
 * the configured final state hides it for good.
 */
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheckTaskAvailable : MonoBehaviour
{
    [SerializeField]
    private Sprite spriteAvailable;

    [SerializeField]
    private Sprite spriteNoResources;

    [SerializeField]
    private SpriteRenderer spriteRenderer;

    [SerializeField]
    private string finalStateName;

    private LevelObject levelObject;

    private Belmera.Game.TaskManagement.Task task;

    private int gameMode;

    private bool isInited;
    private void Start()
    {
        // Hidden until Init decides which mode applies.
        spriteRenderer.enabled = false;
        levelObject = GetComponent<LevelObject>();
        // If the level is already running, set up now; otherwise wait for its start event.
        if (SceneSingleton<Belmera.Game.Level.Level>.Instance.Started)
        {
            Init();
        }
        else
        {
            SceneSingleton<EventManager>.Instance.AddEventListener<LevelEvent>(OnLevelEvent);
        }
    }

    private void Init()
    {
        gameMode = SceneSingleton<Belmera.Common.Profiles.ProfileManager>.Instance.GetActiveProfile<Profile.ValderaPlayerProfile>().GameMode;
        if (gameMode == Profile.GameMode.Hard)
        {
            spriteRenderer.enabled = false;
            // No listeners are added in Hard mode, and the component is disabled.
            enabled = false;
        }
        else
        {
            spriteRenderer.enabled = true;
            SceneSingleton<EventManager>.Instance.AddEventListener<ResourceValueEvent>(OnResourceValueEvent);
            SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
            // Guards OnLevelEvent against running Init a second time.
            isInited = true;
        }
    }

    private void OnLevelEvent(LevelEvent levelEvent)
    {
        if(levelEvent.EventSubtype == LevelEventType.LevelStart && !isInited)
        {
            Init();
        }
    }

    private void UpdateState()
    {
        // With no current state or no tasks in it, the indicator is hidden.
        if(levelObject != null && levelObject.CurrentState != null && levelObject.CurrentState.Tasks.Count > 0)
        {
            // The main base is looked up by tag on every update; without one, the sprite is left
            // as it was.
            GameObject mainBase = GameObject.FindGameObjectWithTag("Main Base");
            WorkComponent work = GetComponent<WorkComponent>();
            if (mainBase == null)
            {
                return;
            }
            Belmera.Game.NavGraph.NavGraphPoint basePoint = mainBase.GetComponent<Belmera.Game.NavGraph.NavGraphPoint>();
            try
            {
                // The sprite is shown only when the work component reports a free waypoint (a
                // non-null Item1) on the edges of the base point; otherwise it is hidden.
                if (work.GetNearestFreeWaypointWithDistance(basePoint.AffectedEdges, false).Item1 != null)
                {
                    // Only the first task of the current state is checked.
                    task = levelObject.CurrentState.Tasks[0];
                    if (task.IsTaskAvailable(levelObject))
                    {
                        spriteRenderer.sprite = spriteAvailable;
                    }
                    else
                    {
                        spriteRenderer.sprite = spriteNoResources;
                    }
                    spriteRenderer.enabled = true;
                }
                else
                {
                    spriteRenderer.enabled = false;
                }
            }catch
            {
                // Any exception above is logged with this object as context and leaves the sprite
                // unchanged.
                Debug.LogError("Error in CheckTaskAvailable " + gameObject.name, gameObject);
            }
        }
        else
        {
            spriteRenderer.enabled = false;
        }
    }

    private void OnLevelObjectEvent(LevelObjectEvent obj)
    {
        // Events for other level objects are ignored by comparing instance IDs.
        if(obj.Target.GetInstanceID() != levelObject.GetInstanceID())
        {
            return;
        }
        if(obj.EventSubtype != LevelObjectEventType.LevelObjectCurrentStateChanged)
        {
            return;
        }

        // Once in the final state, the indicator is hidden and the component disabled.
        if(levelObject.CurrentStateName == finalStateName)
        {
            spriteRenderer.enabled = false;
            enabled = false;
        }
        else
        {
            UpdateState();
        }
    }
    private void OnResourceValueEvent(ResourceValueEvent obj)
    {      
        // Any resource change triggers a re-check, whichever resource it was.
        UpdateState();
    }

    private void OnDestroy()
    {
        // All three listeners are removed, since any of them may have been added; the null checks
        // cover a manager that is already gone.
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<ResourceValueEvent>(OnResourceValueEvent);
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelEvent>(OnLevelEvent);
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }
}
