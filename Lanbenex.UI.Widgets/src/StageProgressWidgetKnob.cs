/*
 * Shows one stage marker made of background, icon and check images, and animates its scale from a
 * start value up to 1 in Update using Time.time. Initialize picks the background and check state
 * and stores the animation settings. SetAsActiveItem switches to the active background and shrinks
 * the knob to the start scale. PlayStagePassAnimation then grows it and calls back when it reaches
 * full size.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.UI.Widgets
{
    public class StageProgressWidgetKnob : MonoBehaviour
    {
        public Image backgroundImage;

        public Image iconImage;

        public Image checkImage;

        public Sprite standardBackgroundSprite;

        public Sprite activeBackgroundSprite;

        private float _stagePassAnimationDuration;

        private float _stagePassAnimationStartScale;

        private bool _isStagePassAnimationActive;

        private float _stagePassAnimationStartTime;

        private Action _stagePassAnimationFinishCallback;

        /// <summary>
        /// The active knob shows the active background, the others the standard one; a checked
        /// knob shows its check mark.
        /// </summary>
        public void Initialize(bool isActive, bool isChecked, float stagePassAnimationDuration, float stagePassAnimationStartScale)
        {
            // Also cancels a running grow and drops its callback, leaving the current scale as it
            // is.
            backgroundImage.sprite = isActive ? activeBackgroundSprite : standardBackgroundSprite;
            checkImage.gameObject.SetActive(isChecked);
            _stagePassAnimationDuration = stagePassAnimationDuration;
            _stagePassAnimationStartScale = stagePassAnimationStartScale;
            _isStagePassAnimationActive = false;
            _stagePassAnimationStartTime = 0f;
            _stagePassAnimationFinishCallback = null;
        }

        public void SetIcon(Sprite iconSprite)
        {
            iconImage.sprite = iconSprite;
        }

        public void SetAsActiveItem()
        {
            // The grow in Update starts from this scale; until Initialize has stored it, the start
            // scale is 0.
            backgroundImage.sprite = activeBackgroundSprite;
            ((RectTransform)base.transform).localScale = new Vector3(_stagePassAnimationStartScale, _stagePassAnimationStartScale, 1f);
        }

        public void PlayStagePassAnimation(Action finishCallback = null)
        {
            _isStagePassAnimationActive = true;
            _stagePassAnimationStartTime = Time.time;
            _stagePassAnimationFinishCallback = finishCallback;
        }

        private void Update()
        {
            if (_isStagePassAnimationActive)
            {
                float elapsed = Time.time - _stagePassAnimationStartTime;
                if (elapsed > _stagePassAnimationDuration)
                {
                    elapsed = _stagePassAnimationDuration;
                }
                // Linear interpolation from the start scale to 1: with start 0.5, duration 0.4 and
                // 0.2 s elapsed, the scale is (1 - 0.5) * 0.5 + 0.5 = 0.75. The z scale stays 1.
                float scale = (1f - _stagePassAnimationStartScale) * (elapsed / _stagePassAnimationDuration) + _stagePassAnimationStartScale;
                ((RectTransform)base.transform).localScale = new Vector3(scale, scale, 1f);
                if (elapsed >= _stagePassAnimationDuration)
                {
                    StagePassAnimationFinished();
                }
            }
        }

        private void StagePassAnimationFinished()
        {
            // The flag is cleared before the callback so that Update stops scaling and the
            // callback fires only once.
            _isStagePassAnimationActive = false;
            if (_stagePassAnimationFinishCallback != null)
            {
                _stagePassAnimationFinishCallback();
                _stagePassAnimationFinishCallback = null;
            }
        }
    }
}
