/*
 * Drives one couple in the swiping line, made of a male figure and its Parent figures, which are
 * dressed, walked and given happy or sad poses. Initialize picks outfits. MoveToPoint and
 * MoveForward walk the couple with DOTween, then turn it to a fixed angle chosen by side. GetHappy
 * and GetSad set the animator reactions and make the same turn after a delay. Moves and the
 * closing turn share the single _moveTween field, so a new move sees or replaces the turn tween
 * left by the previous one.
 */
using UnityEngine;
using DG.Tweening;

namespace Game.MiniGame.ParentSwiping
{
    public class ParentCouple : MonoBehaviour
    {
        public Parent[] parents;
        public Transform babyReceivePoint;

        public enum Side
        {
            LeftSide,
            RightSide
        }

        public Transform male;
        public Animator maleAnimator;

        public bool isCorrectCouple;
        private Tween _moveTween;


        private static readonly int IsWalking = Animator.StringToHash(nameof(IsWalking));
        private static readonly int Happy = Animator.StringToHash(nameof(Happy));
        private static readonly int Sad = Animator.StringToHash(nameof(Sad));
        private static readonly int SadBlend = Animator.StringToHash(nameof(SadBlend));
        private static readonly int PoseBlend = Animator.StringToHash(nameof(PoseBlend));

        public Side side;

        public void Initialize()
        {
            ToggleWalkingAnimation(false);
            if (isCorrectCouple)
            {
                // A draw above 5.75 out of 10 gives about a 42.5 percent chance of the full random
                // outfit. Otherwise shoes, t-shirts and legs are all hidden, and only the jacket
                // and glasses show, at 60 percent each.
                if (Random.Range(0f, 10f) > 5.75f)
                {
                    RandomizeOutfits();
                }
                else
                {
                    foreach (var item in parents)
                    {
                        item.DisableClothes((item.shoes));
                        item.DisableClothes((item.tShirts));
                        item.DisableClothes((item.legs));
                        item.RandomActivation(item.jacket, 60f);
                        item.RandomActivation(item.glasses, 60f);
                    }
                }
            }
            else
            {
                // A couple that is not marked correct always gets the full random outfit.
                RandomizeOutfits();
            }
        }

        public void RandomizeOutfits()
        {
            foreach (var item in parents)
            {
                item.RandomizeClothes();
            }
        }

        public void MoveToPoint(
            Vector3 point, [System.Runtime.InteropServices.Optional] TweenCallback completeAction)
        {
            ToggleWalkingAnimation(true);
            // Killing the stored tween first stops an earlier walk or turn before the new walk
            // starts.
            _moveTween?.Kill();
            // The duration shrinks with the sibling index: index 0 walks for 2 seconds, index 1
            // for 1.7, index 3 for 1.1 and index 6 for 0.2.
            _moveTween = transform.DOMove(point, 2f - 0.3f * transform.GetSiblingIndex())
                .SetEase(Ease.OutSine).OnComplete(() =>
                {
                    ToggleWalkingAnimation(false);

                    // LeftSide faces 120 degrees around Y and RightSide faces 60; any other value
                    // throws inside the completion callback.
                    var x = side switch
                    {
                        Side.LeftSide => 120,
                        Side.RightSide => 60,
                        _ => throw new System.ArgumentOutOfRangeException()
                    };

                    LookAtTarget(Quaternion.Euler(0, x, 0));

                    completeAction?.Invoke();
                });
        }

        public void MoveForward()
        {
            // A move that is still playing is left alone, so repeated calls don't stack. After a
            // finished walk, _moveTween holds the turn tween, so a running turn also blocks this
            // call.
            if (_moveTween != null && _moveTween.IsPlaying()) return;

            ToggleWalkingAnimation(true);
            // The target of 0.7 is an absolute local Z, not a step of 0.7, reached in one second.
            _moveTween = transform.DOLocalMoveZ(0.7f, 1f).SetEase(Ease.InSine).OnComplete(() =>
            {
                ToggleWalkingAnimation(false);

                var x = side switch
                {
                    Side.LeftSide => 120,
                    Side.RightSide => 60,
                    _ => throw new System.ArgumentOutOfRangeException()
                };

                LookAtTarget(Quaternion.Euler(0, x, 0));
            });
        }

        private void LookAtTarget(Quaternion target)
        {
            // This overwrites _moveTween. After any move ends, the field refers to this
            // half-second turn.
            _moveTween = transform.DOLocalRotate(target.eulerAngles, 0.5f).SetEase(Ease.InSine);
        }


        private void ToggleWalkingAnimation(bool toggle)
        {


            maleAnimator.SetBool(IsWalking, toggle);
            for (var i = 0; i < parents.Length; i++)
            {
                var parent = parents[i];
                // Starting a walk clears Happy and Sad and sets both blends to 1, so a couple that
                // reacted earlier walks in its neutral pose. Stopping a walk leaves those values
                // as they are.
                if (toggle)
                {
                    parent.animator.SetBool(Happy, false);
                    parent.animator.SetBool(Sad, false);
                    parent.animator.SetFloat(SadBlend, 1f);
                    parent.animator.SetFloat(PoseBlend, 1f);
                }

                parent.animator.SetBool(IsWalking, toggle);
            }

        }

        public void GetHappy()
        {
            for (var i = 0; i < parents.Length; i++)
            {
                var parent = parents[i];
                parent.animator.SetBool(IsWalking, false);
                parent.animator.SetBool(Happy, true);
                parent.animator.SetBool(Sad, false);
                parent.animator.SetFloat(SadBlend, 1f);
                parent.animator.SetFloat(PoseBlend, 1f);
            }

            // The turn back to the side angle comes 2.5 seconds later, after the reaction has
            // played. Because it goes through LookAtTarget, it also replaces _moveTween.
            DOVirtual.DelayedCall(2.5f, () =>
            {
                var x = side switch
                {
                    Side.LeftSide => 120,
                    Side.RightSide => 60,
                    _ => throw new System.ArgumentOutOfRangeException()
                };
                LookAtTarget(Quaternion.Euler(0, x, 0));

            });

        }

        public void GetSad()
        {

            // Unlike GetHappy, this also clears the male's walking flag.
            maleAnimator.SetBool(IsWalking, false);
            for (var i = 0; i < parents.Length; i++)
            {
                var parent = parents[i];
                parent.animator.SetBool(IsWalking, false);
                parent.animator.SetBool(Happy, false);
                parent.animator.SetBool(Sad, true);
                // The int overload of Random.Range excludes its max, so SadBlend is set to either
                // 0 or 1 at random.
                parent.animator.SetFloat(SadBlend, Random.Range(0, 2));
                parent.animator.SetFloat(PoseBlend, 0);
            }

            DOVirtual.DelayedCall(2.5f, () =>
            {
                var x = side switch
                {
                    Side.LeftSide => 120,
                    Side.RightSide => 60,
                    _ => throw new System.ArgumentOutOfRangeException()
                };

                LookAtTarget(Quaternion.Euler(0, x, 0));
            });
        }
    }
}
