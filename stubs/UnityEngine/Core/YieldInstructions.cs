// Stand-in for the Unity engine: the objects a coroutine yields to wait, and Coroutine itself.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>Yielded, it runs as a nested coroutine that waits while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float _waitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        /// <summary>The wait starts at the first check and resets when it ends, so one instance can be yielded again.</summary>
        public override bool keepWaiting
        {
            get
            {
                if (_waitUntil < 0f)
                {
                    _waitUntil = Time.realtimeSinceStartup + waitTime;
                }
                if (Time.realtimeSinceStartup < _waitUntil - 0.00001f)
                {
                    return true;
                }
                _waitUntil = -1f;
                return false;
            }
        }

        public override void Reset()
        {
            _waitUntil = -1f;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float m_Progress;
        internal bool m_IsDone;

        public float progress
        {
            get { return m_Progress; }
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly Coroutine m_Parent;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
        internal Coroutine m_Child;
        internal CoroutineScheduler.Wait m_Wait;
        internal int m_ReadyFrame;
        internal double m_ReadyTime;
        internal AsyncOperation m_Operation;
        internal bool m_Done;
        internal bool m_Stopped;
        internal bool m_Stepping;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, Coroutine parent)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Parent = parent;
        }
    }
}
