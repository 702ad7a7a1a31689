/*
 * Runs a druid through an Idle, Processing, Fire, Idle cycle on its LevelObject, using one timer
 * in Update. Idle waits idleTime, then moves to Processing if any DruidTarget reports IsTarget.
 * Processing waits processingTime and searches again. It fires if targets remain, or goes back to
 * Idle unless this is still the first cast. Entering Fire catches one random target.
 */
using System.Linq;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NewDruid : MonoBehaviour
{
    [SerializeField]
    private float idleTime;

    [SerializeField]
    private float processingTime;

    [SerializeField]
    private PolygonCollider2D collider;

    private Belmera.Game.LevelObject.LevelObject levelObject;

    private float timer;

    private bool tutorial;

    private bool isFirstCast;

    public DruidTarget[] targets;

    private void Start()
    {
        levelObject = GetComponent<Belmera.Game.LevelObject.LevelObject>();
        SceneSingleton<EventManager>.Instance.AddEventListener<Belmera.Game.LevelObject.LevelObjectEvent>(OnLevelObjectEvent);
        // The tutorial flag is on when the profile's persistent "tutorial" count is above zero.
        tutorial = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<Profile.ValderaPlayerProfile>().GetPersistentResourceCount("tutorial") > float.Epsilon;
        isFirstCast = true;
        timer = 0;
        // Starts with no targets until the first search.
        targets = new DruidTarget[0];
    }

    private void OnDestroy()
    {
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<Belmera.Game.LevelObject.LevelObjectEvent>(OnLevelObjectEvent);
    }

    private void OnLevelObjectEvent(Belmera.Game.LevelObject.LevelObjectEvent levelObjectEvent)
    {
        if (levelObjectEvent.Target.GetInstanceID() != levelObject.GetInstanceID())
        {
            return;
        }

        if (levelObjectEvent.EventSubtype != Belmera.Game.LevelObject.LevelObjectEventType.LevelObjectCurrentStateChanged)
        {
            return;
        }

        // The collider is off only in the "Contusing" state.
        collider.enabled = (levelObject.CurrentStateName != "Contusing");

        if(levelObject.CurrentStateName == "Contusing")
        {
            // Being stunned ends the first-cast grace, so an empty search afterwards returns to
            // Idle.
            isFirstCast = false;
        }

        switch (levelObject.CurrentStateName)
        {
            case "Fire":
                // The shot happens as soon as the state change to "Fire" is reported.
                Fire();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Поиск героев, в которых можно попасть выстрелом
    /// </summary>
    private void FindTargets()
    {
        targets = GameObject.FindObjectsOfType<DruidTarget>().Where(go => go.IsTarget()).ToArray();
    }

    /// <summary>
    /// Выстрел
    /// </summary>
    private void Fire()
    {
        // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length - 1;
        // targets must not be empty here.
        int targetIndex = Random.Range(0, targets.Length);
        targets[targetIndex].Catch();
        timer = 0;
        // The timer is reset and the cycle starts again from Idle.
        levelObject.CurrentStateName = "Idle";
    }

    private void Update()
    {
        if(levelObject.CurrentStateName == "Processing")
        {
            // The timer counts up in scaled time until processingTime is reached, then the targets
            // are searched again.
            if(timer < processingTime)
            {
                timer += Time.deltaTime;
            }
            else
            {
                timer = 0;
                FindTargets();
                if(targets.Length == 0)
                {
                    // On the first cast the druid stays in Processing and retries every
                    // processingTime until a target appears.
                    if(!isFirstCast)
                    {
                        levelObject.CurrentStateName = "Idle";
                    }
                }
                else
                {
                    levelObject.CurrentStateName = "Fire";
                    isFirstCast = false;
                }
            }
        }
        if(levelObject.CurrentStateName == "Idle")
        {
            // Idle uses the same timer, so leaving Processing for Idle restarts the count from
            // zero.
            if(timer < idleTime)
            {
                timer += Time.deltaTime;
            }
            else
            {
                FindTargets();
                timer = 0;
                // With no targets, the druid stays in Idle and searches again after the next
                // idleTime.
                if (targets.Length != 0)
                {
                    levelObject.CurrentStateName = "Processing";
                    if (tutorial && isFirstCast)
                    {
                        if (SceneManager.GetActiveScene().name.Contains("Level 9"))
                        {
                            // A negative start adds ten seconds to Processing: with a
                            // processingTime of 2, the first shot comes about 12 seconds later.
                            timer = -10;
                        }
                    }
                }
            }
        }
    }
}
