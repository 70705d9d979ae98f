/*
 * Shows the target word, the price, the letters typed so far and right or wrong feedback.
 * SetLetterOnScreen fills screen slots left to right, and ClearScreen hides them all again. The
 * two answer animations start their tweens and then pass the caller's callback to TimeManager
 * after a delay. ResetValues hides the marks and border and rewinds the slot index, but leaves any
 * shown letters in place.
 */
using System.Globalization;
using Lanlatia.UI.UIUtilities.Extensions;
using GardevioEvents;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Game.MiniGame.BabyShopping
{
    public class Monitor : MonoBehaviour
    {
        public LetterOnScreen[] lettersOnScreen;
        public SpriteRenderer correctMark, correctBorder, falseMark;
        public TextMeshPro totalCostText;
        public TextMeshPro targetText;

        private Tween _answerAnimationTween;
        private Tween _markAnimationTween;
        private Tween _markFadeTween;
        private int _currentLetterIndex;
        private float _totalCost;
        private Color _initialBorderColor;
        
        private void Start()
        {
            // Kept so the correct-answer tween can bring the border back to this colour after
            // ResetValues has made it transparent.
            _initialBorderColor = correctBorder.color;
        }

        /// <summary>
        /// Shows the word to type and the customer's total, the price of its item.
        /// </summary>
        public void Initialize(string word, float totalCost)
        {
            ResetValues();
            _totalCost = totalCost;
            UpdateText(word);
            UpdateCost();
        }

        public void ResetValues()
        {
            _currentLetterIndex = 0;
            correctMark.color = correctMark.color.WithAlpha(0f);
            correctBorder.color = correctBorder.color.WithAlpha(0f);
            falseMark.color = falseMark.color.WithAlpha(0f);
        }

        public void ClearScreen()
        {
            for (int i = 0; i < lettersOnScreen.Length; i++)
            {
                lettersOnScreen[i].ToggleLetter(false);
            }

            _currentLetterIndex = 0;
        }

        public void AnimateCorrectAnswer(float animationDuration, TweenCallback completeAction)
        {
            // Stopping the running tweens first keeps a new answer from overlapping the last one's
            // animation.
            _markAnimationTween.Kill();
            _markFadeTween.Kill();
            _answerAnimationTween.Kill();

            Color startColor = correctBorder.color;
            Color destColor = _initialBorderColor;
            // Runs from the current colour, transparent after a reset, to the stored colour over
            // the given duration.
            _answerAnimationTween = correctBorder.DOColor(destColor,
                animationDuration).From(startColor);

            AnimateMark(correctMark, true);

            // The callback waits for the border tween's full duration, which is 1 second in the
            // mini-game's call.
            TimeManager.CallActionWithDelay(_answerAnimationTween.Duration(), completeAction);
        }

        public void AnimateWrongAnswer(float duration, TweenCallback completeAction)
        {
            // Two yoyo loops of half the duration each: with 1 second, the mark fades to opaque in
            // 0.5s and back in 0.5s, so it ends hidden. AnimateMark is told not to add its own
            // fade.
            falseMark.DOFade(1f, duration/2).SetLoops(2, LoopType.Yoyo);
            AnimateMark(falseMark, false);
            
            TimeManager.CallActionWithDelay(duration, completeAction);
        }

        public void SetLetterOnScreen(char letter)
        {
            // Letters past the last slot are not shown.
            if (_currentLetterIndex > lettersOnScreen.Length - 1)
            {
                return;
            }

            lettersOnScreen[_currentLetterIndex].ToggleLetter(true);
            lettersOnScreen[_currentLetterIndex].SetLetter(letter);

            _currentLetterIndex++;
        }

        private void AnimateMark(SpriteRenderer mark, bool isCorrectMark)
        {
            _markAnimationTween.Kill();
            _markFadeTween.Kill();

            if (isCorrectMark)
            {
                _markFadeTween = mark.DOFade(1f, 0.25f);
            }

            // Scales to double in 0.25s, holds 0.25s, then springs back with an elastic ease,
            // 0.75s in all. The sequence dies with the mark's object and runs regardless of
            // Time.timeScale.
            var seq = DOTween.Sequence();
            {
                seq.SetLink(mark.gameObject);
                seq.SetUpdate(true);
                seq.Append(mark.transform.DOScale(Vector3.one * 2, 0.25f));
                seq.AppendInterval(0.25f);
                seq.Append(mark.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutElastic));
            }

            _markAnimationTween = seq;
        }

        public void UpdateText(string targetText)
        {
            this.targetText.text = targetText;
        }

        public void UpdateCost()
        {
            // Formatted as US currency, e.g. 250 becomes "$250.00".
            string costText = _totalCost.ToString("C", CultureInfo.GetCultureInfo(("en-US")));
            totalCostText.text = $"{costText}";
        }
    }
}
