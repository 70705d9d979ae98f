/*
 * Main menu. Start asks the UI controller to show or hide its initial panels, and Settings opens
 * the settings popup.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MenuPanel : UIPanel
{
	[Header("Components")]
	public Button startButton;

	public Button settingsButton;

	public SettingsPopup settingsPopup;

	private void Awake()
	{
		// Wired once in Awake for the panel's whole lifetime.
		this.startButton.onClick.AddListener(new UnityAction(this.StartButtonClicked));
		this.settingsButton.onClick.AddListener(new UnityAction(this.SettingsButtonClicked));
	}

	private void StartButtonClicked()
	{
		this.uiController.ShowOrHideInitialPanels(null);
	}

	private void SettingsButtonClicked()
	{
		this.settingsPopup.Show();
	}
}
