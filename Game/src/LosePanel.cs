/*
 * Lose screen. Both buttons log the level's end with the Use_Move_Limit lose type and ask the UI
 * controller to retry the level.
 */
using Lanbenex.UI.Widgets;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LosePanel : UIPanel
{
	[Header("Components")]
	public Button retryButton;

	public Button noThanksButton;

	private NoThanksButton _noThanksButtonScript;

	private void Awake()
	{
	}

	protected override void OnShowPanel()
    {
	    // Listeners are added on every show and removed by whichever button is clicked, so one
	    // click acts once and repeated shows don't stack handlers.
	    this.retryButton.onClick.AddListener(new UnityAction(this.RetryButtonClicked));
	    this.noThanksButton.onClick.AddListener(new UnityAction(this.NoThanksButtonClicked));
    }

	private void RetryButtonClicked()
    {
	    // RemoveListener matches on target and method, so a new delegate removes the one added in
	    // OnShowPanel.
	    this.retryButton.onClick.RemoveListener(new UnityAction(this.RetryButtonClicked));
	    this.noThanksButton.onClick.RemoveListener(new UnityAction(this.NoThanksButtonClicked));
	    Logger.EndLevel(this.gameManager.LevelNumber, MiniGameSession.LoseType.Use_Move_Limit);
        this.uiController.OnButtonClickedRetryLevel();
    }

	private void NoThanksButtonClicked()
    {
	    this.retryButton.onClick.RemoveListener(new UnityAction(this.RetryButtonClicked));
	    this.noThanksButton.onClick.RemoveListener(new UnityAction(this.NoThanksButtonClicked));
	    Logger.EndLevel(this.gameManager.LevelNumber, MiniGameSession.LoseType.Use_Move_Limit);
        this.uiController.OnButtonClickedRetryLevel();
    }
}
