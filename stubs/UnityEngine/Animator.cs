// Stand-in for Unity's Animator: parameters, the state asked to play and the look-at settings of the IK pass, as plain
// state the project sets and reads back.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        private readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
        internal string m_State;
        internal float m_LookAtWeight;
        internal Vector3 m_LookAtPosition;

        public static int StringToHash(string name) => name.GetHashCode();

        public void SetTrigger(int id) => m_Parameters[id] = true;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetBool(int id, bool value) => m_Parameters[id] = value;
        public void SetBool(string name, bool value) => m_Parameters[StringToHash(name)] = value;
        public void SetInteger(string name, int value) => m_Parameters[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => m_Parameters[id] = value;
        public float GetFloat(int id) => m_Parameters.TryGetValue(id, out object v) ? (float)v : 0f;
        public void Play(string stateName) => m_State = stateName;
        public void SetLookAtWeight(float weight) => m_LookAtWeight = weight;
        public void SetLookAtPosition(Vector3 lookAtPosition) => m_LookAtPosition = lookAtPosition;
    }
}
