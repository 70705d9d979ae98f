/*
 * Drives the baby's Animator. Happy fires a trigger at once; the angry and laugh reactions clear
 * Idle and restore it after a 4 s LeanTween delay. When anger comes from a failed game,
 * CupStackingMiniGame.Instance is then asked for the smile.
 */
using UnityEngine;

namespace Game.MiniGame.CupStacking
{
    public class CupStackingBaby : MonoBehaviour
    {
        public Animator animator;

        /// <summary>
        /// Parameter hashes are computed once and shared by all instances.
        /// </summary>
        private static readonly int Laugh = Animator.StringToHash("Laugh");
        private static readonly int Happy = Animator.StringToHash("Happy");
        private static readonly int Angry = Animator.StringToHash("Angry");
        private static readonly int Idle = Animator.StringToHash("Idle");

        public void GetHappy()
        {
            // Happy leaves Idle as it is, unlike the angry and laugh reactions.
            animator.SetTrigger(Happy);
        }

        public void GetAngry(bool isFailedGame = false)
        {
            animator.SetBool(Idle, false);
            animator.SetTrigger(Angry);
            LeanTween.delayedCall(4f, () =>
            {
                animator.SetBool(Idle, true);
                if (isFailedGame)
                    CupStackingMiniGame.Instance.GetBabySmile();
            });
        }

        public void SetIdle()
        {
            animator.SetBool(Idle, true);
        }

        public void SetLaugh()
        {
            animator.SetBool(Idle, false);
            animator.SetTrigger(Laugh);
            LeanTween.delayedCall(4f, () =>
            {
                SetIdle();
            });
        }
    }
}
