// Stand-in for the Unity engine: UnityEngine.MonoBehaviour, the base of the game's scripts, with its
// coroutines, Invoke calls and the lifecycle flags the frame loop keeps.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_on;
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine, null);
            EngineHost.s_coroutines.Add(c);
            c.Step();
            return c;
        }

        /// <summary>
        /// A method name that is not found gives null with no message here, whereas Unity logs that
        /// the coroutine couldn't be started.
        /// </summary>
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value != null);
            IEnumerator routine = m == null ? null : (IEnumerator)m.Invoke(this, value != null ? new[] { value } : null);
            Coroutine c = StartCoroutine(routine);
            if (c != null)
            {
                c.m_method = methodName;
            }
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.m_done = true;
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in EngineHost.s_coroutines)
            {
                if (c.m_owner == this && c.m_routine == routine)
                {
                    c.m_done = true;
                }
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in EngineHost.s_coroutines)
            {
                if (c.m_owner == this && c.m_method == methodName)
                {
                    c.m_done = true;
                }
            }
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.s_invokes.Add(new EngineHost.PendingInvoke { m_owner = this, m_method = methodName, m_at = Time.time + time, m_rate = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // The repeat rate is not checked here, while Unity throws when it is zero or negative.
            EngineHost.s_invokes.Add(new EngineHost.PendingInvoke { m_owner = this, m_method = methodName, m_at = Time.time + time, m_rate = repeatRate });
        }

        public void CancelInvoke()
        {
            EngineHost.s_invokes.RemoveAll(i => i.m_owner == this);
        }

        public void CancelInvoke(string methodName)
        {
            EngineHost.s_invokes.RemoveAll(i => i.m_owner == this && i.m_method == methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
