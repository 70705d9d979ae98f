using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace FidgetTradingRemasteredMiniGame
{
	public class DealQualityBar : MonoBehaviour
	{
		public void SetTargetDealQuality(float dealQuality)
		{
			// Stops any pin sequence still running, so a new target does not overlap an old tween.
			if (this.pinSequence != null && this.pinSequence.IsActive())
			{
				this.pinSequence.Kill(false);
			}
			// The pin slides across the bar: -0.5 at its left end, 0.5 at its right.
			float barWidth = ((RectTransform)base.transform).rect.width;
			this.pinSequence = DOTween.Sequence().Append(this.pinImage.rectTransform.DOAnchorPosX(dealQuality * barWidth, 0.5f).SetEase(Ease.OutBack));
		}

		[Header("References")]
		public Image pinImage;

		private Sequence pinSequence;
	}
}
