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
            if (coroutine.m_Done || coroutine.m_Stopped)
            {
                return;
            }
            coroutine.m_Stopped = true;
            s_running.Remove(coroutine);
            if (coroutine.m_Child != null && coroutine.m_Child.m_Parent == coroutine)
            {
                Stop(coroutine.m_Child);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_running.ToArray())
            {
                if (ReferenceEquals(c.m_Owner, owner))
                {
                    Stop(c);
                }
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine c in s_running)
            {
                c.m_Stopped = true;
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
                if (c.m_Stopped || c.m_Done || GroupOf(c.m_Wait) != kind || !IsReady(c))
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
            switch (c.m_Wait)
            {
                case Wait.NextFrame:
                case Wait.FixedUpdate:
                case Wait.EndOfFrame:
                    return Time.s_frameCount >= c.m_ReadyFrame;
                case Wait.Seconds:
                    return Time.s_frameCount >= c.m_ReadyFrame && Time.s_time >= c.m_ReadyTime - 0.000001;
                case Wait.Operation:
                    return Time.s_frameCount >= c.m_ReadyFrame && c.m_Operation.isDone;
                default:
                    return false;
            }
        }

        private static void Step(Coroutine c)
        {
            if (c.m_Stepping)
            {
                return;
            }
            c.m_Stepping = true;
            try
            {
                while (true)
                {
                    if (c.m_Stopped || c.m_Done)
                    {
                        return;
                    }
                    if (!c.m_Owner.IsAlive || !c.m_Owner.gameObject.activeInHierarchy)
                    {
                        Stop(c);
                        return;
                    }
                    bool moved;
                    try
                    {
                        moved = c.m_Routine.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e, c.m_Owner);
                        moved = false;
                    }
                    if (c.m_Stopped)
                    {
                        return;
                    }
                    if (!moved)
                    {
                        Complete(c);
                        return;
                    }
                    if (!SetWait(c, c.m_Routine.Current))
                    {
                        return;
                    }
                }
            }
            finally
            {
                c.m_Stepping = false;
            }
        }

        /// <summary>Records what the coroutine waits for; returns true when it may go on at once.</summary>
        private static bool SetWait(Coroutine c, object yielded)
        {
            c.m_ReadyFrame = Time.s_frameCount + 1;
            switch (yielded)
            {
                case WaitForSeconds seconds:
                    c.m_Wait = Wait.Seconds;
                    c.m_ReadyTime = Time.s_time + seconds.m_Seconds;
                    return false;
                case WaitForFixedUpdate _:
                    c.m_Wait = Wait.FixedUpdate;
                    c.m_ReadyFrame = Time.s_frameCount;
                    return false;
                case WaitForEndOfFrame _:
                    c.m_Wait = Wait.EndOfFrame;
                    c.m_ReadyFrame = Engine.InEndOfFrame ? Time.s_frameCount + 1 : Time.s_frameCount;
                    return false;
                case AsyncOperation operation:
                    c.m_Wait = Wait.Operation;
                    c.m_Operation = operation;
                    return false;
                case Coroutine other:
                    if (other.m_Done || other.m_Stopped)
                    {
                        c.m_Wait = Wait.NextFrame;
                        return false;
                    }
                    c.m_Wait = Wait.Child;
                    c.m_Child = other;
                    other.m_Waiters.Add(c);
                    return false;
                case IEnumerator nested:
                    c.m_Wait = Wait.Child;
                    Coroutine child = new Coroutine(c.m_Owner, nested, c);
                    c.m_Child = child;
                    child.m_Waiters.Add(c);
                    s_running.Add(child);
                    Step(child);
                    return c.m_Wait == Wait.None;
                default:
                    c.m_Wait = Wait.NextFrame;
                    return false;
            }
        }

        private static void Complete(Coroutine c)
        {
            c.m_Done = true;
            s_running.Remove(c);
            foreach (Coroutine waiter in c.m_Waiters)
            {
                if (waiter.m_Stopped || waiter.m_Done || waiter.m_Child != c)
                {
                    continue;
                }
                waiter.m_Child = null;
                waiter.m_Wait = Wait.None;
                Step(waiter);
            }
        }
    }
}
