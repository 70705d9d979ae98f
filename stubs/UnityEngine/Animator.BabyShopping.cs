// Stand-in for Unity's Animator: bool parameters.
namespace UnityEngine
{
    public partial class Animator
    {
        public void SetBool(int id, bool value) => m_Parameters[id] = value;
    }
}
