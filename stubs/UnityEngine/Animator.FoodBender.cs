// Stand-in for Unity's Animator: float and bool parameters, and the look-at settings of the IK pass, as plain state.
namespace UnityEngine
{
    public partial class Animator
    {
        internal float m_LookAtWeight;
        internal Vector3 m_LookAtPosition;

        public void SetFloat(int id, float value) => m_Parameters[id] = value;
        public float GetFloat(int id) => m_Parameters.TryGetValue(id, out object v) ? (float)v : 0f;
        public void SetBool(string name, bool value) => m_Parameters[StringToHash(name)] = value;
        public void SetLookAtWeight(float weight) => m_LookAtWeight = weight;
        public void SetLookAtPosition(Vector3 lookAtPosition) => m_LookAtPosition = lookAtPosition;
    }
}
