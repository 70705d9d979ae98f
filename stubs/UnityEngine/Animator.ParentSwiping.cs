// Stand-in for Unity's Animator: bool parameters by id and the state asked to play, as plain state.
namespace UnityEngine
{
    public partial class Animator
    {
        internal string m_PlayState;

        public void Play(string stateName) => m_PlayState = stateName;
    }
}
