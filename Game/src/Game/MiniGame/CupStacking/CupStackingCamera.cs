/*
 * Moves the camera in place. Two position shakes of equal length differ only in strength and
 * vibrato. The 2 s ending move joins position and rotation tweens so both run together toward the
 * inspector targets.
 */
using DG.Tweening;
using UnityEngine;

namespace Game.MiniGame.CupStacking
{
    public class CupStackingCamera : MonoBehaviour
    {
        public Vector3 animationTargetPosition;
        public Vector3 animationTargetRotation;
        public Camera cameraComponent;

        private Vector3 _initialPosition;
        private Vector3 _initialRotation;
        private Sequence _endingSequence;

        private void Awake()
        {
            _initialPosition = this.transform.localPosition;
            _initialRotation = transform.localEulerAngles;
        }

        public void ShakeScreen()
        {
            // Shakes for 0.7 s at strength 0.3 with 15 vibrations, no randomness, no snapping and
            // a fade out; the soft version uses strength 0.1 and 30 vibrations.
            this.transform.DOShakePosition(0.7f, 0.3f, 15, 0, false, true).SetEase(Ease.OutSine);
        } 
        public void ShakeScreenSoft()
        {
            this.transform.DOShakePosition(0.7f, 0.1f, 30, 0, false, true).SetEase(Ease.OutSine);
        }


        public void MoveForEnding()
        {
            _endingSequence = DOTween.Sequence();
            _endingSequence.Append(transform.DOLocalMove(animationTargetPosition, 2f).SetEase(Ease.OutSine))
                .Join(transform.DOLocalRotate(animationTargetRotation, 2f).SetEase(Ease.OutSine));
        }
    }
}
