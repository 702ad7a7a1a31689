using System.Collections;
using Belmera.Common.Events;
using UnityEngine;

namespace Belmera.Game.Bonuses
{
    /// <summary>
    /// An effect on the level for a while: Activate raises Attach, applies it, raises
    /// Активировался, and raises Detach when it ends. The level runs the timing, in scaled time.
    /// </summary>
    public abstract class Bonus : ScriptableObject
    {
        [SerializeField] private float _duration = 10f;

        public void Activate()
        {
            EventManager.Instance.DispatchEvent(new BonusEvent(BonusEventType.Attach, this));
            Attach();
            EventManager.Instance.DispatchEvent(new BonusEvent(BonusEventType.Активировался, this));
            Level.Level.Instance.StartCoroutine(DetachAfterDuration());
        }

        protected virtual void Attach()
        {
        }

        protected virtual void Detach()
        {
        }

        private IEnumerator DetachAfterDuration()
        {
            yield return new WaitForSeconds(_duration);
            Detach();
            EventManager.Instance.DispatchEvent(new BonusEvent(BonusEventType.Detach, this));
        }
    }
}
