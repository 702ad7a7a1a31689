// Stand-in for the Unity engine: MonoBehaviour, the base of game scripts, with its coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken;
        [NonSerialized] internal bool _enableDelivered;
        [NonSerialized] internal bool _started;

        public override bool isActiveAndEnabled
        {
            get { return _enableDelivered && IsAlive; }
        }

        /// <summary>
        /// Only the IEnumerator form exists in this stub; Unity also starts and stops coroutines by
        /// method name.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            if (!IsAlive || !gameObject.activeInHierarchy)
            {
                Debug.LogError("StartCoroutine: '" + name + "' is inactive.");
                return null;
            }
            return CoroutineScheduler.Start(this, routine, null);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                CoroutineScheduler.Stop(routine);
            }
        }

        public void StopAllCoroutines()
        {
            CoroutineScheduler.StopAll(this);
        }
    }
}
