// Stand-in for the Unity engine: UnityEngine.AsyncOperation and its kinds, completed by the frame loop
// of EngineHost (a coroutine yielding one resumes once it is done).
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        readonly Func<bool> m_work;

        public AsyncOperation()
        {
        }

        internal AsyncOperation(Func<bool> work)
        {
            m_work = work;
            EngineHost.s_operations.Add(this);
        }

        public bool isDone { get; internal set; }
        public int priority { get; set; }

        public float progress
        {
            // Gives only 0 before the operation is done and 1 after, unlike Unity, whose progress
            // climbs through values in between while it runs.
            get { return isDone ? 1f : 0f; }
        }

        internal void Advance()
        {
            if (!isDone && (m_work == null || m_work()))
            {
                isDone = true;
            }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest(Func<Object> load) : base(() => true)
        {
            m_load = load;
        }

        readonly Func<Object> m_load;
        Object m_asset;
        bool m_loaded;

        public Object asset
        {
            get
            {
                if (!m_loaded)
                {
                    m_loaded = true;
                    m_asset = m_load();
                }
                return m_asset;
            }
        }
    }
}
