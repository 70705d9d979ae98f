// Stand-in for Unity's Animator: parameters as plain state the project sets and reads back.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        private readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();

        public static int StringToHash(string name) => name.GetHashCode();

        public void SetTrigger(int id) => m_Parameters[id] = true;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
    }
}
