/*
 * Shows and hides a placeholder banner by switching its image's GameObject on and off, and reads
 * readiness, visibility and height from that same image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.MarketingSDK.Core.UI
{
	public class DummyBannerAd : MonoBehaviour
	{
		[Header("Banner Ad")]
		public Image backgroundImage;

		public bool IsBannerReady => backgroundImage != null;

		public bool IsBannerVisible => backgroundImage.gameObject.activeSelf;

		public float BannerHeight => backgroundImage.rectTransform.sizeDelta.y;

		private void Awake()
		{
			// The banner starts hidden, so IsBannerVisible stays false until ShowAd runs.
			HideAd();
		}

		/// <summary>
		/// Height defaults to 0 when the caller gives none.
		/// </summary>
		public void ShowAd(float height = 0f)
		{
			// Only the height changes; the width stays as it was, and BannerHeight reads back this
			// value.
			backgroundImage.rectTransform.sizeDelta = new Vector2(backgroundImage.rectTransform.sizeDelta.x, height);
			backgroundImage.gameObject.SetActive(true);
		}

		public void HideAd()
		{
			backgroundImage.gameObject.SetActive(false);
		}
	}
}
