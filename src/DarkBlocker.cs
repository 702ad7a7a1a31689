/*
 * Switches this object's LevelObject to the configured unblocked state when a collider tagged
 * "Light" enters its trigger.
 */
using Belmera.Game.LevelObject;
using UnityEngine;

public class DarkBlocker : MonoBehaviour
{
    [SerializeField]
    private string BlockedState= "Initial";

    [SerializeField]
    private string UnBlockedState = "Final";

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Light")
        {
            GetComponent<LevelObject>().CurrentStateName = UnBlockedState;
        }
    }
}
