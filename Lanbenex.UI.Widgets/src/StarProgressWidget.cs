/*
 * Plays a star reveal with DOTween: stars can pop in by scaling up and back, then the first
 * filledStarCount stars fill their images while pulsing. With both animations off, those stars are
 * set full at once. Play stores the count and picks a path from useStartAnimation and
 * useFillAnimation. In each animated phase, the star with the last index carries the completion
 * callback. All stars share the same delay and duration, so that star finishes with the rest and
 * leads on to the fill phase or to OnPlayFinished. Awake attaches the CanvasGroup each star fades
 * with, so it must run before Reset or Play.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.UI.Widgets
{
    public class StarProgressWidget : MonoBehaviour
    {
        [Serializable]
        public class StarItem
        {
            public RectTransform parentTransform;

            public Image fillImage;

            [NonSerialized]
            public CanvasGroup canvasGroup;

            public void Initialize()
            {
                // Reuses a CanvasGroup on the fill image's object or adds one, so alpha applies to
                // that object and its children.
                canvasGroup = fillImage.GetComponent<CanvasGroup>();
                if (canvasGroup == null)
                {
                    canvasGroup = fillImage.gameObject.AddComponent<CanvasGroup>();
                }
            }

            public void Reset(bool hide)
            {
                // Killing tweens on all three targets also stops the sequences, since the play
                // methods set these transforms as their targets.
                parentTransform.DOKill();
                fillImage.rectTransform.DOKill();
                canvasGroup.DOKill();
                if (hide)
                {
                    canvasGroup.alpha = 0f;
                }
                else
                {
                    canvasGroup.alpha = 1f;
                }
                // Zero-duration scale tweens return both transforms to scale 1.
                parentTransform.DOScale(1f, 0f);
                fillImage.rectTransform.DOScale(1f, 0f);
                fillImage.fillAmount = 0f;
            }

            public void PlayStartAnimiation(float delay, float duration, Action completeCallback = null)
            {
                // Fades in at once, so a star hidden by Reset(true) becomes visible as its pop
                // starts.
                canvasGroup.DOFade(1f, 0f);
                parentTransform.DOKill();
                // Targeting the sequence at the star lets Reset's DOKill stop it.
                Sequence sequence = DOTween.Sequence().SetTarget(parentTransform);
                // Timeline: wait for the delay, scale to 2 over duration, then back to 1 over
                // duration. For example, delay 0 and duration 0.2 end after 0.4 s.
                sequence.AppendInterval(delay);
                sequence.Append(parentTransform.DOScale(Vector3.one * 2f, duration));
                sequence.Append(parentTransform.DOScale(Vector3.one, duration));
                sequence.onComplete = delegate {
                    if (completeCallback != null)
                    {
                        completeCallback();
                    }
                };
            }

            public void PlayFillAnimation(float delay, float duration, Action completeCallback = null)
            {
                canvasGroup.DOFade(1f, 0f);
                fillImage.rectTransform.DOKill();
                Sequence sequence = DOTween.Sequence().SetTarget(fillImage.rectTransform);
                sequence.AppendInterval(delay);
                // The pulse is a nested sequence of two scales, each one duration long. Join
                // starts the fill tween at the same moment, and its length of duration * 2 matches
                // the pulse. For example, a duration of 0.3 fills from the current amount to 1
                // over 0.6 s while the image grows to 2 and back.
                sequence.Append(DOTween.Sequence().Append(fillImage.rectTransform.DOScale(Vector3.one * 2f, duration)).Append(fillImage.rectTransform.DOScale(Vector3.one, duration)));
                sequence.Join(DOTween.To(() => fillImage.fillAmount, delegate (float x)
                {
                    fillImage.fillAmount = x;
                }, 1f, duration * 2f));
                sequence.onComplete = delegate {
                    if (completeCallback != null)
                    {
                        completeCallback();
                    }
                };
            }
        }

        public StarItem[] starItems;

        public bool useStartAnimation;

        public float startAnimItemDuration;

        public bool useFillAnimation;

        public float fillAnimItemDuration;

        /// <summary>
        /// Stored so that the fill phase, which may only start after the start animation completes,
        /// knows how many stars to fill.
        /// </summary>
        private int _filledStarCount;

        public event Action OnPlayFinished;

        private void Awake()
        {
            for (int i = 0; i < starItems.Length; i++)
            {
                starItems[i].Initialize();
            }
        }

        private void SetStarsFilledInstant(int filledStarCount)
        {
            // Only the first filledStarCount stars are touched, and the rest keep their state.
            // Alpha is not set here: Reset hides stars only when useStartAnimation is on, and this
            // path runs only when it is off.
            for (int i = 0; i < filledStarCount; i++)
            {
                StarItem starItem = starItems[i];
                RectTransform parentTransform = starItem.parentTransform;
                parentTransform.gameObject.SetActive(value: true);
                parentTransform.DOKill();
                parentTransform.localScale = Vector3.one;
                starItem.fillImage.fillAmount = 1f;
            }
        }

        public void Reset()
        {
            for (int i = 0; i < starItems.Length; i++)
            {
                // With the start animation on, stars stay hidden until their pop fades them in;
                // otherwise they remain visible with empty fills.
                starItems[i].Reset(useStartAnimation);
            }
        }

        /// <summary>
        /// filledStarCount must not exceed starItems.Length. With the fill animation on, zero or a
        /// negative count fills nothing and OnPlayFinished is raised at once.
        /// </summary>
        public void Play(int filledStarCount)
        {
            _filledStarCount = filledStarCount;
            // The start animation takes precedence; if the fill animation is also on, it follows
            // from StartAnimationCompleted.
            if (useStartAnimation)
            {
                PlayStartAnimation();
            }
            else if (useFillAnimation)
            {
                PlayFillAnimation();
            }
            else
            {
                SetStarsFilledInstant(filledStarCount);
                if (this.OnPlayFinished != null)
                {
                    this.OnPlayFinished();
                }
            }
        }

        private void PlayStartAnimation()
        {
            // Every star pops, not only the filled ones, and each uses delay 0 and the same
            // duration.
            for (int i = 0; i < starItems.Length; i++)
            {
                StarItem starItem = starItems[i];
                Action completeCallback = null;
                // Only the last star carries the callback, and since its timing matches the
                // others, StartAnimationCompleted runs once per pop.
                if (i == starItems.Length - 1)
                {
                    completeCallback = delegate {
                        StartAnimationCompleted();
                    };
                }
                starItem.PlayStartAnimiation(0f, startAnimItemDuration, completeCallback);
            }
        }

        private void StartAnimationCompleted()
        {
            if (this.useFillAnimation)
            {
                PlayFillAnimation();
            }
            else if (this.OnPlayFinished != null)
            {
                this.OnPlayFinished();
            }
        }

        private void PlayFillAnimation()
        {
            if (_filledStarCount <= 0)
            {
                FillAnimationCompleted();
            }
            for (int i = 0; i < _filledStarCount; i++)
            {
                StarItem starItem = starItems[i];
                Action completeCallback = null;
                // Example with a count of 2: star 0 fills without a callback, and star 1 raises
                // OnPlayFinished when its fill and pulse end.
                if (i == _filledStarCount - 1)
                {
                    completeCallback = delegate {
                        FillAnimationCompleted();
                    };
                }
                starItem.PlayFillAnimation(0f, fillAnimItemDuration, completeCallback);
            }
        }

        private void FillAnimationCompleted()
        {
            if (this.OnPlayFinished != null)
            {
                this.OnPlayFinished();
            }
        }
    }
}
