// Stand-in for Unity's Animator: int parameters and the state asked to play, as plain state.
namespace UnityEngine
{
    public partial class Animator
    {
        internal string m_State;

        public void SetInteger(string name, int value) => m_Parameters[StringToHash(name)] = value;
        public void Play(string stateName) => m_State = stateName;
    }
}
