using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace FidgetTradingRemasteredMiniGame
{
	// Token: 0x020003B1 RID: 945
	public class DealQualityBar : MonoBehaviour
	{
		// Token: 0x06001CDE RID: 7390 RVA: 0x000F7027 File Offset: 0x000F5427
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

		// Token: 0x04002047 RID: 8263
		[Header("References")]
		public Image pinImage;

		// Token: 0x04002048 RID: 8264
		private Sequence pinSequence;
	}
}
