using UnityEngine;

namespace Belmera.Game.Bonuses.LevelObjectBonuses.Speed
{
    /// <summary>
    /// Speeds up the level's runners.
    /// </summary>
    [CreateAssetMenu(menuName = "Bonuses/RunnerSpeedBonus")]
    public class RunnerSpeedBonus : SpeedBonus
    {
    }
}
