using System;
using DG.Tweening;
using UnityEngine;

namespace Game.MiniGame.NoseCleaning
{
    public class NoseCleaningMiniGame : BaseMiniGame
    {
        public Syringe Syringe;
        public int StepCount;
        public int FailCount;
        public Animator BabyFaceAnimator;
        public Transform CameraTransform;

        private bool _completed;
        private float _fillAmount;

        private Tween _tween;
        private Tween _stepTween;
        private Vector3 _cameraStartPosition;

        public event Action<float> OnProgressChanged;
        public Action OnComplete;

        public bool Completed
        {
            get => _completed;
            private set => _completed = value;
        }

        private void Awake()
        {
            Syringe.OnPressed += Syringe_OnPressed;
            _cameraStartPosition = CameraTransform.localPosition;
        }

        protected override void OnMiniGameStart()
        {
            // The object is reused for every try, so each round starts with three steps, an empty
            // syringe and the camera where it started.
            StepCount = 3;
            _fillAmount = 0f;
            Completed = false;
            Syringe.SetFillAmount(0f);
            for (int i = 0; i < Syringe.Slimes.Length; i++)
                Syringe.Slimes[i].SetAnimationTime(0f);
            CameraTransform.localPosition = _cameraStartPosition;
        }

        /// <summary>
        /// Each press of the syringe clears a step. A press while the last step still runs is too
        /// quick and counts as a fail.
        /// </summary>
        private void Syringe_OnPressed()
        {
            if (IsWaitingForEnd || StepCount == 0)
                return;

            if (_stepTween.IsActive())
            {
                Fail();
                return;
            }

            StepChanged(StepCount - 1);
        }

        /// <summary>
        /// count is the number of steps left. The fill target is 1 - count/3, so 3 gives 0, 1 gives
        /// about 0.667 and 0 gives full.
        /// </summary>
        public void StepChanged(int count)
        {
            StepCount = count;
            Syringe.SetFillAmount(1 - (float)count / 3);

            // The tween starts from the value stored when the previous tween completed, not from
            // the syringe's current fill.
            _stepTween = DOVirtual.Float(_fillAmount, 1 - (float)count / 3, 0.4f, y =>
            {
                Syringe.SetFillAmount(y);
                OnProgressChanged?.Invoke(y);
                for (int i = 0; i < Syringe.Slimes.Length; i++)
                    Syringe.Slimes[i].SetAnimationTime(y);
            }).OnComplete(() =>
            {
                _fillAmount = 1 - (float)count / 3;

                // Only the last step (count 0) plays the win animation and the camera moves.
                if (count != 0)
                    return;

                Completed = true;
                OnComplete?.Invoke();
                BabyFaceAnimator.Play("WIN");
                // The camera keeps its z and goes to x -0.4, y 0 after 0.8 s. It then pans to x
                // 0.2, plays WIN_TWO and returns to x -0.3 after 1 s; the round is won when it is back.
                Vector3 localPosition = CameraTransform.localPosition;
                localPosition.x = -0.4f;
                localPosition.y = 0.0f;
                CameraTransform.DOLocalMove(localPosition, 0.4f).SetDelay(0.8f).OnComplete(() =>
                {
                    _tween = CameraTransform.DOLocalMoveX(0.2f, 0.5f);
                    _tween.OnComplete(() =>
                    {
                        BabyFaceAnimator.Play("WIN_TWO");

                        var tween = CameraTransform.DOLocalMoveX(-0.3f, 0.5f);
                        tween.SetDelay(1).OnComplete(() => FinishMiniGame(0f));
                    });
                });
            });
        }

        public void Fail()
        {
            ++FailCount;
            FailMiniGame(0f);
        }

        public void GainPoints(int point)
        {
            GainGamePoints(point);
        }

        public void LosePoints(int point)
        {
            LoseGamePoints(point);
        }
    }
}
