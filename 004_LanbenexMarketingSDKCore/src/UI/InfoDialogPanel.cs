using TMPro;
using UnityEngine;

namespace Lanbenex.MarketingSDK.Core.UI
{
	public class InfoDialogPanel : MonoBehaviour
	{
		/// <summary>
		/// Fade-in, stay and fade-out add up to one showing: 0.4 + 1 + 0.6 = 2 seconds.
		/// </summary>
		private const float ShowMessageFadeInDuration = 0.4f;

		private const float ShowMessageStayDuration = 1f;

		private const float ShowMessageFadeOutDuration = 0.6f;

		[Header("UI")]
		public CanvasGroup infoMessagePanel;

		public TextMeshProUGUI infoMessageText;

		/// <summary>
		/// Time recorded for the current message, used to time the fade.
		/// </summary>
		private float _showMessageTime;

		public bool IsInitialized { get; private set; }

		protected Settings Settings { get; private set; }

		private void Awake()
		{
		}

		/// <summary>
		/// Settings may be set only here, since its setter is private.
		/// </summary>
		public void Initialize(Settings settings)
		{
		}

		public void ShowInfoMessage(string message)
		{
		}

		private void Update()
		{
		}
	}
}
