using UnityEngine;

namespace Game.MiniGame.BabyShopping
{
    public class BabyShoppingCustomer : MonoBehaviour
    {
        /// <summary>
        /// Hashed once; the strings must match the Animator parameter names.
        /// </summary>
        private static readonly int Happy = Animator.StringToHash("happy");
        private static readonly int Sad = Animator.StringToHash("sad");
        private static readonly int Idle = Animator.StringToHash("idle");
        public Animator customerAnimator;

        public void GetHappy()
        {
            customerAnimator.SetTrigger(Happy);
        }

        public void GetSad()
        {
            customerAnimator.SetTrigger(Sad);
        }

        public void SetIdle()
        {
            // Idle is a bool, unlike the Happy and Sad triggers, and nothing here sets it back to
            // false.
            customerAnimator.SetBool(Idle, true);
        }
    }
}
