// Stand-in for the Unity engine (UnityEngine.dll): coroutines and the things they wait for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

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

        public void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;

        public bool isDone
        {
            get { return m_Done; }
        }

        /// <summary>
        /// This is only ever 0 or 1 here, whereas Unity reports values in between while the
        /// operation runs.
        /// </summary>
        public float progress
        {
            get { return m_Done ? 1f : 0f; }
        }

        public int priority { get; set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset
        {
            get { return m_Asset; }
        }
    }

    // A running coroutine. It steps its routine (and the routines that routine yields, nested) up to
    // the next wait; the frame loop resumes it when the wait is over. As in Unity, starting a routine
    // that ends in its first step gives no handle (null), so a caller yielding it waits a frame.
    public sealed class Coroutine : YieldInstruction
    {
        private static List<Coroutine> s_Running = new List<Coroutine>();

        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        private Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        private object m_Wait;
        private float m_WakeTime;
        private int m_WaitFrame;
        internal bool m_Done;
        private List<Coroutine> m_Waiters;

        private Coroutine()
        {
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Routine = routine;
            co.m_Stack.Push(routine);
            s_Running.Add(co);
            co.Step();
            return co.m_Done ? null : co;
        }

        private void Step()
        {
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(true);
                    return;
                }
                if (m_Done)
                {
                    return;
                }
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0)
                    {
                        Finish(true);
                        return;
                    }
                    continue;
                }
                object wait = top.Current;
                if (wait is IEnumerator)
                {
                    m_Stack.Push((IEnumerator)wait);
                    continue;
                }
                Coroutine other = wait as Coroutine;
                if (other != null)
                {
                    if (other.m_Done)
                    {
                        continue;
                    }
                    if (other.m_Waiters == null)
                    {
                        other.m_Waiters = new List<Coroutine>();
                    }
                    other.m_Waiters.Add(this);
                }
                m_Wait = wait;
                m_WaitFrame = Time.frameCount;
                WaitForSeconds seconds = wait as WaitForSeconds;
                if (seconds != null)
                {
                    m_WakeTime = Time.time + seconds.m_Seconds;
                }
                return;
            }
        }

        // Waiters of a finished routine go on at once, those of a stopped one on the next frame.
        private void Finish(bool resumeWaiters)
        {
            m_Done = true;
            m_Stack.Clear();
            s_Running.Remove(this);
            if (m_Waiters == null)
            {
                return;
            }
            foreach (Coroutine w in m_Waiters)
            {
                if (w.m_Done || w.m_Wait != this)
                {
                    continue;
                }
                w.m_Wait = null;
                w.m_WaitFrame = Time.frameCount;
                if (resumeWaiters && w.m_Owner != null && w.m_Owner.gameObject.activeInHierarchy)
                {
                    w.Step();
                }
            }
            m_Waiters = null;
        }

        private bool Ready(bool endOfFrame)
        {
            if (m_Wait is Coroutine)
            {
                return false;
            }
            if (m_Wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || m_WaitFrame >= Time.frameCount)
            {
                return false;
            }
            if (m_Wait is WaitForSeconds)
            {
                return Time.time >= m_WakeTime;
            }
            if (m_Wait is AsyncOperation)
            {
                return ((AsyncOperation)m_Wait).isDone;
            }
            return true;
        }

        // Resumes the coroutines whose wait is over: after Update, or at the end of the frame.
        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Done || !co.Ready(endOfFrame))
                {
                    continue;
                }
                if (co.m_Owner == null || !co.m_Owner.gameObject.activeInHierarchy)
                {
                    co.Finish(false);
                    continue;
                }
                co.m_Wait = null;
                co.Step();
            }
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if ((object)co.m_Owner == owner && !co.m_Done && match(co))
                {
                    co.Finish(false);
                }
            }
        }

        internal static void Clear()
        {
            s_Running.Clear();
        }
    }
}
