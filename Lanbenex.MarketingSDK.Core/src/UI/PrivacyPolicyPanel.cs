/*
 * Drives a consent dialog with a main panel and a second-chance panel, and reports results through
 * events. Awake wires each button and starts on the main panel. Rejecting there only swaps to the
 * second-chance panel, while accepting on either panel, or rejecting on the second one, raises
 * OnPanelClosed with the choice. The terms-of-use and privacy-policy buttons on both panels raise
 * their own request events. The close handlers hide no panel, so a listener to OnPanelClosed must
 * dismiss the dialog.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.MarketingSDK.Core.UI
{
	public class PrivacyPolicyPanel : MonoBehaviour
	{
		[Header("Main Panel")]
		public RectTransform mainPanel;

		public TextMeshProUGUI titleText;

		public Button mainPanelRejectButton;

		public Button mainPanelAcceptButton;

		public Toggle[] consentToggles;

		public Button mainPanelTermsOfUseButton;

		public Button mainPanelPrivacyPolicyButton;

		[Header("Second Chance Panel")]
		public RectTransform secondChancePanel;

		public Button secondChancePanelRejectButton;

		public Button secondChancePanelAcceptButton;

		public Button secondChancePanelTermsOfUseButton;

		public Button secondChancePanelPrivacyPolicyButton;

		/// <summary>
		/// True for accept on either panel, false only for reject on the second-chance panel.
		/// </summary>
		public event Action<bool> OnPanelClosed;

		public event Action OnTermsOfUseRequested;

		public event Action OnPrivacyPolicyRequested;

		/// <summary>
		/// Opens on the main panel; a reject there gets a second chance before it counts.
		/// </summary>
		private void Awake()
		{
			mainPanelRejectButton.onClick.AddListener(MainPanelRejectButtonClicked);
			mainPanelAcceptButton.onClick.AddListener(MainPanelAcceptButtonClicked);
			secondChancePanelRejectButton.onClick.AddListener(SecondChancePanelRejectButtonClicked);
			secondChancePanelAcceptButton.onClick.AddListener(SecondChancePanelAcceptButtonClicked);
			mainPanelTermsOfUseButton.onClick.AddListener(TermsOfUseButtonClicked);
			secondChancePanelTermsOfUseButton.onClick.AddListener(TermsOfUseButtonClicked);
			mainPanelPrivacyPolicyButton.onClick.AddListener(PrivacyPolicyButtonClicked);
			secondChancePanelPrivacyPolicyButton.onClick.AddListener(PrivacyPolicyButtonClicked);
			mainPanel.gameObject.SetActive(true);
			secondChancePanel.gameObject.SetActive(false);
		}

		private void MainPanelRejectButtonClicked()
		{
			mainPanel.gameObject.SetActive(false);
			secondChancePanel.gameObject.SetActive(true);
		}

		private void MainPanelAcceptButtonClicked()
		{
			OnPanelClosed?.Invoke(true);
		}

		private void SecondChancePanelRejectButtonClicked()
		{
			OnPanelClosed?.Invoke(false);
		}

		private void SecondChancePanelAcceptButtonClicked()
		{
			OnPanelClosed?.Invoke(true);
		}

		private void TermsOfUseButtonClicked()
		{
			OnTermsOfUseRequested?.Invoke();
		}

		private void PrivacyPolicyButtonClicked()
		{
			OnPrivacyPolicyRequested?.Invoke();
		}
	}
}
