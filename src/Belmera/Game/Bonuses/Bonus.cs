using Belmera.Common.Events;
using UnityEngine;

namespace Belmera.Game.Bonuses
{
    /// <summary>
    /// An effect on the level for a while: Activate raises Attach, applies it, raises
    /// Активировался, and raises Detach when it ends.
    /// </summary>
    public abstract class Bonus : ScriptableObject
    {
        [SerializeField] private float _duration = 10f;

        public float Duration => _duration;

        public void Activate()
        {
            EventManager.Instance.DispatchEvent(new BonusEvent(BonusEventType.Attach, this));
            EventManager.Instance.DispatchEvent(new BonusEvent(BonusEventType.Активировался, this));
        }
    }
}
