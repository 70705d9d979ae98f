// Stand-in for Unity's Animator.Play: the state asked for, kept as plain state.
namespace UnityEngine
{
    public partial class Animator
    {
        internal string m_PlayedState;

        public void Play(string stateName) => m_PlayedState = stateName;
    }
}
