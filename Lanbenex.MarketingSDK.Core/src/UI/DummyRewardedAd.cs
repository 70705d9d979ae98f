/*
 * A Unity rewarded ad panel: Awake wires the close and claim buttons and hides the object, and
 * ShowAd stores a callback and shows it. Both buttons end in Close, which reports whether the
 * reward was earned.
 */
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

		private Action<bool> _closeCallback;

		/// <summary>
		/// Ready while it isn't on screen.
		/// </summary>
		public bool IsReady => !base.gameObject.activeSelf;

		private void Awake()
		{
			closeButton.onClick.AddListener(CloseButtonClicked);
			claimButton.onClick.AddListener(ClaimButtonClicked);
			base.gameObject.SetActive(false);
		}

		public void ShowAd(Action<bool> closeCallback)
		{
			_closeCallback = closeCallback;
			base.gameObject.SetActive(true);
		}

		private void CloseButtonClicked()
		{
			Close(false);
		}

		private void ClaimButtonClicked()
		{
			Close(true);
		}

		/// <summary>
		/// Claim passes true and close passes false. The callback is taken and cleared before it
		/// runs, so it fires once per ShowAd and may itself call ShowAd again.
		/// </summary>
		private void Close(bool rewardEarned)
		{
			base.gameObject.SetActive(false);
			Action<bool> closeCallback = _closeCallback;
			_closeCallback = null;
			closeCallback?.Invoke(rewardEarned);
		}
	}
}
