using Belmera.Game.Bonuses;
using UnityEngine;

namespace Level.Bonuses
{
    /// <summary>
    /// Activates its bonus, then waits out its cooldown.
    /// </summary>
    public class BonusButton : MonoBehaviour
    {
        [SerializeField] private Bonus _bonus;
        [SerializeField] private float _cooldown;

        public void ReduceCooldown(float factor)
        {
        }
    }
}
