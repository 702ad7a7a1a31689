using UnityEngine;

namespace Belmera.Game.Bonuses.LevelObjectBonuses.Speed
{
    /// <summary>
    /// Speeds something up by SpeedModifier while attached; 1.25 means +25%.
    /// </summary>
    public abstract class SpeedBonus : Bonus
    {
        [SerializeField] private float _speedModifier = 1f;

        public float SpeedModifier => _speedModifier;
    }
}
