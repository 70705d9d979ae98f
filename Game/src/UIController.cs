using UnityEngine;

/// <summary>
/// Holds the panels and shows one at a time; the menu's start and the lose panel's buttons lead
/// back into play through it.
/// </summary>
public class UIController : MonoBehaviour
{
	[Header("Panels")]
	public MenuPanel menuPanel;

	public GameplayPanel gameplayPanel;

	public LosePanel losePanel;

	private GameManager _gameManager;

	private UIPanel[] Panels => new UIPanel[] { this.menuPanel, this.gameplayPanel, this.losePanel };

	public void Initialize(GameManager gameManager)
	{
		this._gameManager = gameManager;
		foreach (UIPanel panel in this.Panels)
		{
			panel.Initialize(this, gameManager);
		}
	}

	public void ShowPanel(UIPanel panelToShow)
	{
		foreach (UIPanel panel in this.Panels)
		{
			if (panel != panelToShow)
			{
				panel.Hide();
			}
		}
		panelToShow.Show();
	}

	/// <summary>
	/// Leaves the menu or lose screen for play: shows the given panel, the gameplay panel when null,
	/// and plays the level in turn.
	/// </summary>
	public void ShowOrHideInitialPanels(UIPanel panelToShow)
	{
		this.ShowPanel(panelToShow ?? this.gameplayPanel);
		this._gameManager.PlayLevel();
	}

	/// <summary>
	/// A failed level keeps its index, so playing again retries the same level.
	/// </summary>
	public void OnButtonClickedRetryLevel()
	{
		this.ShowOrHideInitialPanels(null);
	}
}
