using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A mini-game's own on-screen controls, kept under the gameplay panel by Name. A game lists the
/// names of its UIs in BaseMiniGame.MiniGameUIs; the UI hears when that game starts and finishes.
/// </summary>
public abstract class BaseMiniGameUI : MonoBehaviour
{
	public enum ShowType
	{
		Regular,
		GlobalEffect
	}

	/// <summary>
	/// GlobalEffect UIs stay visible when the gameplay panel switches mini-games.
	/// </summary>
	public ShowType showType;

	public string Name => base.name;

	public event Action<string> OnChangeInfoTextRequested;
	public event Action<TutorialType, Vector2?> OnShowTutorialRequested;
	public event Action OnHideTutorialRequested;

	private bool _isMiniGamePlaying;

	public void Initialize(MiniGameController miniGameController)
	{
		miniGameController.OnMiniGameStarted += this.MiniGameController_OnMiniGameStarted;
		miniGameController.OnMiniGameFinished += this.MiniGameController_OnMiniGameFinished;
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	protected virtual void OnStartMiniGame(BaseMiniGame miniGame)
	{
	}

	protected virtual void OnFinishGame(BaseMiniGame miniGame)
	{
	}

	/// <summary>
	/// Refreshes what the UI's main panel shows; a UI whose panel shows game state overrides it.
	/// </summary>
	protected virtual void UpdateMainPanel()
	{
	}

	/// <summary>
	/// Makes the UI's buttons clickable while its game plays, from its start to its finish.
	/// </summary>
	protected void UIEnabler()
	{
		foreach (Selectable selectable in base.GetComponentsInChildren<Selectable>(true))
		{
			selectable.interactable = this._isMiniGamePlaying;
		}
	}

	private void MiniGameController_OnMiniGameStarted(BaseMiniGame miniGame)
	{
		if (Array.IndexOf(miniGame.MiniGameUIs, this.Name) >= 0)
		{
			this._isMiniGamePlaying = true;
			this.OnStartMiniGame(miniGame);
		}
	}

	private void MiniGameController_OnMiniGameFinished(BaseMiniGame miniGame)
	{
		if (Array.IndexOf(miniGame.MiniGameUIs, this.Name) >= 0)
		{
			this._isMiniGamePlaying = false;
			this.OnFinishGame(miniGame);
		}
	}
}
