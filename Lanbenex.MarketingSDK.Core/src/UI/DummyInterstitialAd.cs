/*
 * A Unity interstitial ad panel: Awake wires the close button and hides the object, ShowAd stores
 * an optional callback and shows it, and closing hides it and fires that callback.
 */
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

		private Action _closeCallback;

		/// <summary>
		/// Ready while it isn't on screen.
		/// </summary>
		public bool IsReady => !base.gameObject.activeSelf;

		private void Awake()
		{
			closeButton.onClick.AddListener(CloseButtonClicked);
			base.gameObject.SetActive(false);
		}

		public void ShowAd([Optional] Action closeCallback)
		{
			_closeCallback = closeCallback;
			base.gameObject.SetActive(true);
		}

		private void CloseButtonClicked()
		{
			base.gameObject.SetActive(false);
			// The callback is cleared before it runs, so it fires at most once per ShowAd, and a
			// callback that calls ShowAd again keeps its new one.
			Action closeCallback = _closeCallback;
			_closeCallback = null;
			closeCallback?.Invoke();
		}
	}
}
