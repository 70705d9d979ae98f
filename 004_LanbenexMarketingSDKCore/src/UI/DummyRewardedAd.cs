using System;
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.MarketingSDK.Core.UI
{
	public class DummyRewardedAd : MonoBehaviour
	{
		[Header("Rewarded Ad")]
		public Button closeButton;

		public Button claimButton;

		/// <summary>
		/// Holds the ShowAd callback; its bool argument lets close and claim be told apart.
		/// </summary>
		private Action<bool> _closeCallback;

		private void Awake()
		{
		}

		public void ShowAd(Action<bool> closeCallback)
		{
		}

		private void CloseButtonClicked()
		{
		}

		private void ClaimButtonClicked()
		{
		}
	}
}
