using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.MarketingSDK.Core.UI
{
	public class DummyInterstitialAd : MonoBehaviour
	{
		[Header("Interstitial Ad")]
		public Button closeButton;

		/// <summary>
		/// Holds the callback passed to ShowAd for use when the close button is clicked.
		/// </summary>
		private Action _closeCallback;

		private void Awake()
		{
		}

		/// <summary>
		/// The callback is optional, so callers may pass nothing.
		/// </summary>
		public void ShowAd([Optional] Action closeCallback)
		{
		}

		private void CloseButtonClicked()
		{
		}
	}
}
