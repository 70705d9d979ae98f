/*
 * Animates one bar's Image.fillAmount from 0 to 1 over a set time, driven each frame from Update
 * using the scaled Time.time. Initialize sets the bar full or empty and cancels any running fill.
 * PlayStagePassAnimation starts the fill from 0 and stores a callback that fires when the fill
 * completes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.UI.Widgets
{
    public class StageProgressWidgetFillBar : MonoBehaviour
    {
        public Image fillImage;

        private float _stagePassAnimationDuration;

        private bool _isStagePassAnimationActive;

        private float _stagePassAnimationStartTime;

        private Action _stagePassAnimationFinishCallback;

        public void Initialize(bool isFilled, float stagePassAnimationDuration)
        {
            _stagePassAnimationDuration = stagePassAnimationDuration;
            _isStagePassAnimationActive = false;
            _stagePassAnimationStartTime = 0f;
            _stagePassAnimationFinishCallback = null;
            if (isFilled)
            {
                fillImage.fillAmount = 1f;
            }
            else
            {
                fillImage.fillAmount = 0f;
            }
        }

        public void PlayStagePassAnimation(Action finishCallback = null)
        {
            _stagePassAnimationStartTime = Time.time;
            _isStagePassAnimationActive = true;
            _stagePassAnimationFinishCallback = finishCallback;
        }

        private void Update()
        {
            if (_isStagePassAnimationActive)
            {
                float elapsed = Time.time - _stagePassAnimationStartTime;
                // A zero duration makes elapsed/duration NaN on the first frame, though the animation
                // still finishes in that frame.
                if (elapsed > _stagePassAnimationDuration)
                {
                    elapsed = _stagePassAnimationDuration;
                }
                // The fill grows linearly with time: with a duration of 0.5 and 0.25 s elapsed it
                // is 0.5, and the clamp above makes the last frame land on exactly 1.
                fillImage.fillAmount = elapsed / _stagePassAnimationDuration;
                if (elapsed >= _stagePassAnimationDuration)
                {
                    StagePassAnimationFinished();
                }
            }
        }

        private void StagePassAnimationFinished()
        {
            // The flag is cleared first so that Update stops driving the fill after this frame.
            _isStagePassAnimationActive = false;
            if (_stagePassAnimationFinishCallback != null)
            {
                _stagePassAnimationFinishCallback();
                _stagePassAnimationFinishCallback = null;
            }
        }
    }
}
