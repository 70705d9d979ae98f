// Stand-in for Unity.Collections: NativeArray kept in managed memory, with its allocator label.
using System;

namespace Unity.Collections
{
    public enum Allocator { Invalid, None, Temp, TempJob, Persistent }

    public struct NativeArray<T> : IDisposable where T : struct
    {
        private T[] m_Buffer;

        /// <summary>
        /// The allocator is ignored: Invalid or None still make an array, where Unity throws.
        /// </summary>
        public NativeArray(int length, Allocator allocator) { m_Buffer = new T[length]; }

        public int Length => m_Buffer?.Length ?? 0;
        public bool IsCreated => m_Buffer != null;

        public T this[int index]
        {
            get => m_Buffer[index];
            set => m_Buffer[index] = value;
        }

        public void Dispose()
        {
            if (m_Buffer == null) throw new ObjectDisposedException(nameof(NativeArray<T>), "The NativeArray has been deallocated.");
            m_Buffer = null;
        }
    }
}
