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
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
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

    /// <summary>
    /// Only progress and isDone exist here; Unity's AsyncOperation also has allowSceneActivation,
    /// priority and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal float _progress;
        internal bool _isDone;

        public float progress
        {
            get { return _progress; }
        }

        public bool isDone
        {
            get { return _isDone; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        internal readonly Coroutine _parent;
        internal readonly List<Coroutine> _waiters = new List<Coroutine>();
        internal Coroutine _child;
        internal CoroutineScheduler.Wait _wait;
        internal int _readyFrame;
        internal double _readyTime;
        internal AsyncOperation _operation;
        internal bool _done;
        internal bool _stopped;
        internal bool _stepping;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, Coroutine parent)
        {
            _owner = owner;
            _routine = routine;
            _parent = parent;
        }
    }
}
