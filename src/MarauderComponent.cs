using Belmera.Common.Events;
using Belmera.Game;
using Belmera.Game.LevelObject;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using UnityEngine;

/// <summary>
/// While a raider overlaps a production building, that building is set to "StopWorking". Its
/// earlier state is restored when the raider leaves.
/// </summary>
public class MarauderComponent : MonoBehaviour
{
    string nameTag = "BuildingProduction";
    string nameState = "StopWorking";
    string currState = null;
    LevelObject tempLevelObject;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(nameTag)) {
            // Only the last building entered is remembered. A second overlap overwrites the saved
            // building and state.
            tempLevelObject = other.GetComponent<LevelObject>();
            currState = tempLevelObject.CurrentStateName;
            tempLevelObject.CurrentStateName = nameState;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag(nameTag)) {
            // Restores the saved building, whichever collider was exited.
            tempLevelObject.CurrentStateName = currState;
        }
    }
}
