// Stand-in for the Unity engine: runs coroutine steps and resumes them at the right point of a frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class CoroutineScheduler
    {
        internal enum Wait
        {
            None,
            NextFrame,
            Seconds,
            Operation,
            FixedUpdate,
            EndOfFrame,
            Child
        }

        private static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, Coroutine parent)
        {
            Coroutine coroutine = new Coroutine(owner, routine, parent);
            s_running.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void Stop(Coroutine coroutine)
        {
            if (coroutine._done || coroutine._stopped)
            {
                return;
            }
            coroutine._stopped = true;
            s_running.Remove(coroutine);
            if (coroutine._child != null && coroutine._child._parent == coroutine)
            {
                Stop(coroutine._child);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_running.ToArray())
            {
                if (ReferenceEquals(c._owner, owner))
                {
                    Stop(c);
                }
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine c in s_running)
            {
                c._stopped = true;
            }
            s_running.Clear();
        }

        /// <summary>
        /// Resumes, in start order, the coroutines whose wait of this kind is over; NextFrame also
        /// covers WaitForSeconds and AsyncOperation, which are checked at the same point of the frame.
        /// </summary>
        internal static void Resume(Wait kind)
        {
            foreach (Coroutine c in s_running.ToArray())
            {
                if (c._stopped || c._done || GroupOf(c._wait) != kind || !IsReady(c))
                {
                    continue;
                }
                Step(c);
            }
        }

        private static Wait GroupOf(Wait wait)
        {
            return wait == Wait.Seconds || wait == Wait.Operation ? Wait.NextFrame : wait;
        }

        private static bool IsReady(Coroutine c)
        {
            switch (c._wait)
            {
                case Wait.NextFrame:
                case Wait.FixedUpdate:
                case Wait.EndOfFrame:
                    return Time.s_frameCount >= c._readyFrame;
                case Wait.Seconds:
                    return Time.s_frameCount >= c._readyFrame && Time.s_time >= c._readyTime - 0.000001;
                case Wait.Operation:
                    return Time.s_frameCount >= c._readyFrame && c._operation.isDone;
                default:
                    return false;
            }
        }

        private static void Step(Coroutine c)
        {
            if (c._stepping)
            {
                return;
            }
            c._stepping = true;
            try
            {
                while (true)
                {
                    if (c._stopped || c._done)
                    {
                        return;
                    }
                    if (!c._owner.IsAlive || !c._owner.gameObject.activeInHierarchy)
                    {
                        Stop(c);
                        return;
                    }
                    bool moved;
                    try
                    {
                        moved = c._routine.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e, c._owner);
                        moved = false;
                    }
                    if (c._stopped)
                    {
                        return;
                    }
                    if (!moved)
                    {
                        Complete(c);
                        return;
                    }
                    if (!SetWait(c, c._routine.Current))
                    {
                        return;
                    }
                }
            }
            finally
            {
                c._stepping = false;
            }
        }

        /// <summary>Records what the coroutine waits for; returns true when it may go on at once.</summary>
        private static bool SetWait(Coroutine c, object yielded)
        {
            c._readyFrame = Time.s_frameCount + 1;
            switch (yielded)
            {
                case WaitForSeconds seconds:
                    c._wait = Wait.Seconds;
                    c._readyTime = Time.s_time + seconds._seconds;
                    return false;
                case WaitForFixedUpdate _:
                    c._wait = Wait.FixedUpdate;
                    c._readyFrame = Time.s_frameCount;
                    return false;
                case WaitForEndOfFrame _:
                    c._wait = Wait.EndOfFrame;
                    c._readyFrame = Engine.InEndOfFrame ? Time.s_frameCount + 1 : Time.s_frameCount;
                    return false;
                case AsyncOperation operation:
                    c._wait = Wait.Operation;
                    c._operation = operation;
                    return false;
                case Coroutine other:
                    if (other._done || other._stopped)
                    {
                        c._wait = Wait.NextFrame;
                        return false;
                    }
                    c._wait = Wait.Child;
                    c._child = other;
                    // Any number of coroutines may wait on the same coroutine in this stub; Unity
                    // lets only one do so and logs an error for any other.
                    other._waiters.Add(c);
                    return false;
                case IEnumerator nested:
                    c._wait = Wait.Child;
                    Coroutine child = new Coroutine(c._owner, nested, c);
                    c._child = child;
                    child._waiters.Add(c);
                    s_running.Add(child);
                    Step(child);
                    return c._wait == Wait.None;
                default:
                    c._wait = Wait.NextFrame;
                    return false;
            }
        }

        private static void Complete(Coroutine c)
        {
            c._done = true;
            s_running.Remove(c);
            foreach (Coroutine waiter in c._waiters)
            {
                if (waiter._stopped || waiter._done || waiter._child != c)
                {
                    continue;
                }
                waiter._child = null;
                waiter._wait = Wait.None;
                Step(waiter);
            }
        }
    }
}
