/*
 * Moves a sliced fill image toward a 0 to 1 amount, either at once or at a fixed rate per frame,
 * and shows the amount as percentage text. SetFill stores the target and direction. LateUpdate
 * steps toward the target and raises OnTimedFillFinished when it arrives.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using System;
using UnityEngine.Serialization;

namespace Lanbenex.UI.Widgets
{
	public class GenericProgressBar : MonoBehaviour 
	{
		[Header("References")]
		[FormerlySerializedAs("progress")]
		public SlicedFilledImage fillImage;
		public TextMeshProUGUI progressText;

		[Header("Dynamic Color")]
		public bool useDynamicColoring;
		public Color startDynamicColor;
		public Color endDynamicColor;

		[Header("Timed Fill")]
		public bool useTimedFill;
		public float timedFillSpeed;

		private float _timedFillTargetAmount;
		private int _timedFillDirectionSign;

		public event Action OnTimedFillFinished;
		public float FillAmount => fillImage.fillAmount;

		private void Awake()
		{
			fillImage.fillAmount = 0;

			// Recolors on each vertex fill update from the image, so the color follows both
			// instant and timed changes; fill01 of 0 gives startDynamicColor and 1 gives
			// endDynamicColor.
			fillImage.OnVerticesFillUpdated += (total01, fill01) =>
			{
				if (!useDynamicColoring) return;
				fillImage.color = Color.Lerp(startDynamicColor, endDynamicColor, fill01);
			};
		}

		public void SetFill(float fillAmount, bool instant = false)
		{
			if (useTimedFill)
			{
				_timedFillTargetAmount = Mathf.Clamp01(fillAmount);
				// The direction sign is fixed here, from the current fill, so LateUpdate knows
				// which side of the target counts as arriving.
				_timedFillDirectionSign = _timedFillTargetAmount >= fillImage.fillAmount ? 1 : -1;
				if (instant)
				{
					UpdateFill(_timedFillTargetAmount);
				}
			}
			else
			{
				UpdateFill(fillAmount);
			}
			
		}

		private void UpdateFill(float fillAmount)
		{
			fillImage.fillAmount = fillAmount;
			if (progressText)
			{
				// P0 gives a whole percent: 0.456 shows as 46 with the culture's percent sign.
				progressText.text = fillAmount.ToString("P0");
			}
		}

		private void LateUpdate()
		{
			if (!useTimedFill) return;
			var currentAmount = fillImage.fillAmount;
			var targetAmount = _timedFillTargetAmount;
			if (currentAmount == targetAmount) return;
			var dir = _timedFillDirectionSign;
			// With speed 0.5 and 0.02 s per frame, each step is 0.01, so going from 0 to 0.3 takes
			// 30 frames. After the snap, the equality check above stops further steps and events.
			currentAmount = Mathf.Min(1, currentAmount + (Time.deltaTime * timedFillSpeed * dir));
			if (dir > 0)
			{
				if (currentAmount >= targetAmount)
				{
					currentAmount = targetAmount;
					OnTimedFillFinished?.Invoke();
				}
			}
			else if (currentAmount <= targetAmount)
			{
				currentAmount = targetAmount;
				OnTimedFillFinished?.Invoke();
			}
			UpdateFill(currentAmount);
		}
	}
}
