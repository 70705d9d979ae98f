/*
 * Moves a baby with DOTween. MoveToPoint builds a sequence holding one four-second eased move to a
 * local position and runs the optional callback when it ends. The parents field names the couple
 * that the swipe is checked against.
 */
using UnityEngine;
using DG.Tweening;

namespace Game.MiniGame.ParentSwiping
{
    public class ParentSwipingBaby : MonoBehaviour
    {
        public ParentCouple parents;
        public Animator animator;

        private Sequence _moveSequence;

        public void MoveToPoint(
            Vector3 point, [System.Runtime.InteropServices.Optional] TweenCallback completeAction)
        {
            _moveSequence = DOTween.Sequence();

            _moveSequence.Append(transform.DOLocalMove(point, 4f).SetEase(Ease.OutSine));

            if (completeAction != null)
            {
                _moveSequence.OnComplete(completeAction);
            }
        }
    }
}
