using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game;
using Belmera.Game.LevelObject;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using UnityEngine;

/// <summary>
/// While a raider overlaps a production building, that building is set to "StopWorking". Its
/// earlier state is restored when the last raider leaves.
/// </summary>
public class MarauderComponent : MonoBehaviour
{
    string nameTag = "BuildingProduction";
    string nameState = "StopWorking";
    string currState = null;
    LevelObject tempLevelObject;

    /// <summary>
    /// Shared by all raiders: each raided building's state before the first raider came, and how
    /// many raiders overlap it now.
    /// </summary>
    static readonly Dictionary<LevelObject, (string state, int raiders)> raids = new Dictionary<LevelObject, (string state, int raiders)>();

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(nameTag)) {
            tempLevelObject = other.GetComponent<LevelObject>();
            currState = raids.TryGetValue(tempLevelObject, out var raid) ? raid.state : tempLevelObject.CurrentStateName;
            raids[tempLevelObject] = (currState, raid.raiders + 1);
            tempLevelObject.CurrentStateName = nameState;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag(nameTag)) {
            // The exited building gets its saved state back once no raider overlaps it.
            tempLevelObject = other.GetComponent<LevelObject>();
            var raid = raids[tempLevelObject];
            if (raid.raiders > 1) {
                raids[tempLevelObject] = (raid.state, raid.raiders - 1);
                return;
            }
            raids.Remove(tempLevelObject);
            tempLevelObject.CurrentStateName = raid.state;
        }
    }
}
