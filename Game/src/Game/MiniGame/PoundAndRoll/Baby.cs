/*
 * Drives a hammer point with DOTween and reports where it lands. Start builds an endless loop that
 * waits, drops the hammer, raises it slowly, then raises OnCheckBallRequested with the point's
 * world position. Pound plays one extra drop on its own, and Angry and Laugh only set animator
 * parameters. The looping sequence is owned here and killed in OnDestroy.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Game.MiniGame.PoundAndRoll
{
    public class Baby : MonoBehaviour
    {
        public Animator babyAnimator;
        public Transform handTarget;
        public Transform hammerBottomPoint;
        public float maxHammerHeight;
        public float minHammerHeight;

        private Sequence _hammerSequence;

        private static readonly int AngryId = Animator.StringToHash("IsAngryHit");
        private static readonly int LaughId = Animator.StringToHash("IsLaugh");

        public event Action<Vector3> OnCheckBallRequested;

        private void Start()
        {
            // Each PrependInterval goes in front of what is already there, so every loop runs 2.5
            // s plus 1.5 s of waiting, a 0.1 s drop to minHammerHeight and a 20 s rise to
            // maxHammerHeight, 24.1 s in all, and OnStepComplete fires at the end of each loop.
            _hammerSequence = DOTween.Sequence().Append(
                    hammerBottomPoint
                        .DOLocalMoveY(minHammerHeight,
                            0.1f))
                .PrependInterval(1.5f)
                .Append(
                    hammerBottomPoint
                        .DOLocalMoveY(maxHammerHeight, 20f))
                .PrependInterval(2.5f)
                .OnStepComplete(() => { OnCheckBallRequested?.Invoke(hammerBottomPoint.position); })
                .SetLoops(-1, LoopType.Restart)
                .OnKill(() => { _hammerSequence = null; });
        }

        public void Pound()
        {
            // A pound of its own: the looping hammer sequence has started, so nothing can be added to it.
            DOTween.Sequence().PrependInterval(0.3f).Append(
                    hammerBottomPoint
                        .DOLocalMoveY(minHammerHeight,
                            0.1f))
                .Append(
                    hammerBottomPoint
                        .DOLocalMoveY(maxHammerHeight, 20f));
        }

        public void Angry()
        {
            babyAnimator.SetInteger(AngryId, 1);
        }

        public void Laugh()
        {
            babyAnimator.SetInteger(LaughId, 1);
        }

        private void OnDestroy()
        {
            _hammerSequence?.Kill();
        }
    }
}
