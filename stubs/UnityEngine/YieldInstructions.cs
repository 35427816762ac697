// Stand-in for the Unity engine: the yield instructions of coroutines and the Coroutine that runs one,
// nested routines included; the frame loop of EngineHost resumes them.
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
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_until;

        public WaitForSecondsRealtime(float time)
        {
            m_until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_predicate = predicate;
        }

        public override bool keepWaiting { get { return !m_predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal string m_method;
        internal bool m_done;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        object m_wait;
        int m_waitFrame;
        float m_until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            m_owner = owner;
            m_routine = routine;
            m_method = method;
            m_stack.Push(routine);
        }

        internal bool WaitsForEndOfFrame { get { return m_wait is WaitForEndOfFrame; } }

        internal bool Ready(bool endOfFrame)
        {
            if (m_done)
            {
                return false;
            }
            if (m_wait is WaitForEndOfFrame)
            {
                return endOfFrame && Time.frameCount >= m_waitFrame;
            }
            if (endOfFrame || Time.frameCount <= m_waitFrame)
            {
                return false;
            }
            if (m_wait is WaitForSeconds)
            {
                return Time.time >= m_until;
            }
            if (m_wait is Coroutine)
            {
                return ((Coroutine)m_wait).m_done;
            }
            if (m_wait is AsyncOperation)
            {
                return ((AsyncOperation)m_wait).isDone;
            }
            if (m_wait is CustomYieldInstruction)
            {
                return !((CustomYieldInstruction)m_wait).keepWaiting;
            }
            // Anything else, WaitForFixedUpdate and null included, resumes on the next frame;
            // Unity resumes a WaitForFixedUpdate only after the next physics step.
            return true;
        }

        internal void Step()
        {
            while (!m_done)
            {
                IEnumerator top = m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    m_done = true;
                    return;
                }
                if (!moved)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0)
                    {
                        m_done = true;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator && !(current is CustomYieldInstruction))
                {
                    m_stack.Push((IEnumerator)current);
                    continue;
                }
                m_wait = current;
                m_waitFrame = Time.frameCount;
                if (current is WaitForSeconds)
                {
                    m_until = Time.time + ((WaitForSeconds)current).m_seconds;
                }
                return;
            }
        }
    }
}
