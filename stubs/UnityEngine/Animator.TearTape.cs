// Stand-in for Unity's Animator.speed, kept as plain state.
namespace UnityEngine
{
    public partial class Animator
    {
        public float speed { get; set; } = 1f;
    }
}
