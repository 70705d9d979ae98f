// Stand-in for Unity's AsyncOperation: done when its work finishes; a coroutine that yields it resumes on the next frame after.
using System;

namespace UnityEngine
{
    public partial class AsyncOperation : YieldInstruction
    {
        private readonly object m_Lock = new object();
        private Action<AsyncOperation> m_Completed;

        public bool isDone { get; private set; }
        public float progress => isDone ? 1f : 0f;

        /// <summary>Raised once when the operation finishes; a handler added after that runs at once, as in Unity.</summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                lock (m_Lock)
                {
                    if (!isDone)
                    {
                        m_Completed += value;
                        return;
                    }
                }
                value?.Invoke(this);
            }
            remove { lock (m_Lock) m_Completed -= value; }
        }

        internal void Complete()
        {
            Action<AsyncOperation> handlers;
            lock (m_Lock)
            {
                isDone = true;
                handlers = m_Completed;
                m_Completed = null;
            }
            handlers?.Invoke(this);
        }
    }
}
