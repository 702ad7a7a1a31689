using UnityEngine;

namespace Belmera.Game.Bonuses.LevelObjectBonuses.Speed
{
    /// <summary>
    /// Speeds up the work of the level's workers.
    /// </summary>
    [CreateAssetMenu(menuName = "Bonuses/WorkerSpeedBonus")]
    public class WorkerSpeedBonus : SpeedBonus
    {
    }
}
