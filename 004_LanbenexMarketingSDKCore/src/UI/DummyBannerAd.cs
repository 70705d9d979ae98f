using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.MarketingSDK.Core.UI
{
	public class DummyBannerAd : MonoBehaviour
	{
		[Header("Banner Ad")]
		public Image backgroundImage;

		private void Awake()
		{
		}

		/// <summary>
		/// Height defaults to 0 when the caller gives none.
		/// </summary>
		public void ShowAd(float height = 0f)
		{
		}

		public void HideAd()
		{
		}
	}
}
