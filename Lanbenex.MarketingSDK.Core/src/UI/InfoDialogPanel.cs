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
			infoMessagePanel.alpha = 0f;
		}

		/// <summary>
		/// Settings may be set only here, since its setter is private. The message sits at the settings' height, from 0
		/// (bottom) to 1 (top).
		/// </summary>
		public void Initialize(Settings settings)
		{
			Settings = settings;
			var messageRect = (RectTransform)infoMessagePanel.transform;
			messageRect.anchorMin = new Vector2(messageRect.anchorMin.x, settings.InfoDialogVerticalPosition);
			messageRect.anchorMax = new Vector2(messageRect.anchorMax.x, settings.InfoDialogVerticalPosition);
			IsInitialized = true;
		}

		public void ShowInfoMessage(string message)
		{
			infoMessageText.text = message;
			_showMessageTime = Time.realtimeSinceStartup;
			infoMessagePanel.alpha = 0f;
			base.gameObject.SetActive(true);
		}

		/// <summary>
		/// Real time, so the message fades while the game is paused too; the panel hides itself at the end.
		/// </summary>
		private void Update()
		{
			float elapsed = Time.realtimeSinceStartup - _showMessageTime;
			if (elapsed < ShowMessageFadeInDuration)
			{
				infoMessagePanel.alpha = elapsed / ShowMessageFadeInDuration;
			}
			else if (elapsed < ShowMessageFadeInDuration + ShowMessageStayDuration)
			{
				infoMessagePanel.alpha = 1f;
			}
			else if (elapsed < ShowMessageFadeInDuration + ShowMessageStayDuration + ShowMessageFadeOutDuration)
			{
				infoMessagePanel.alpha = 1f - (elapsed - ShowMessageFadeInDuration - ShowMessageStayDuration) / ShowMessageFadeOutDuration;
			}
			else
			{
				infoMessagePanel.alpha = 0f;
				base.gameObject.SetActive(false);
			}
		}
	}
}
