/*
 * Drives the in-game HUD. It registers every mini-game UI by name and shows the ones a starting
 * mini-game lists. It passes the UIs' info-text and tutorial requests to the shared text field and
 * the tutorial handler. Events from the mini-game controller update the level label and the point
 * total, and a point change plays a short colored popup. Showing the panel clears the info text,
 * hides the tutorial and hides every non-global UI.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameplayPanel : UIPanel
{
	[Header("Components")]
	public TextMeshProUGUI levelText;

	public TextMeshProUGUI gameInfoText;

	public TextMeshProUGUI gamePointsText;

	public TextMeshProUGUI changePointsText;

	public TutorialHandler tutorialHandler;

	/// <summary>
	/// Keyed by each UI's Name, the same names a mini-game lists in MiniGameUIs.
	/// </summary>
	private Dictionary<string, BaseMiniGameUI> _miniGameUIDict;

	private RectTransform _changePointsRectTransform;

	private Sequence _changePointsSequence;

	protected override void OnShowPanel()
	{
		this.gameInfoText.text = string.Empty;
		this.tutorialHandler.HidePopup();
		this.HideAllMiniGameUIs(false);
	}

	private void Awake()
	{
		this._changePointsRectTransform = this.changePointsText.rectTransform;
	}

	protected override void OnInitialize()
	{
		this._miniGameUIDict = new Dictionary<string, BaseMiniGameUI>();
		foreach (BaseMiniGameUI miniGameUI in GameManager.GetMiniGameUIs())
		{
			// Dictionary.Add throws ArgumentException if two UIs share a Name.
			this._miniGameUIDict.Add(miniGameUI.Name, miniGameUI);
			miniGameUI.Initialize(this.gameManager.MiniGameController);
			miniGameUI.OnChangeInfoTextRequested += this.MiniGameUI_OnChangeInfoTextRequested;
			miniGameUI.OnShowTutorialRequested += this.MiniGameUI_OnShowTutorialRequested;
			miniGameUI.OnHideTutorialRequested += this.MiniGameUI_OnHideTutorialRequested;
		}
		MiniGameController miniGameController = this.gameManager.MiniGameController;
		miniGameController.OnMiniGameStarted += this.MiniGameController_OnMiniGameStarted;
		miniGameController.OnGamePointsChanged += this.MiniGameController_OnGamePointsChanged;
		// The controller's own tutorial requests go to the same handlers as the UIs' requests.
		miniGameController.OnShowTutorialRequested += this.MiniGameUI_OnShowTutorialRequested;
		miniGameController.OnHideTutorialRequested += this.MiniGameUI_OnHideTutorialRequested;
	}

	private void MiniGameController_OnMiniGameStarted(BaseMiniGame miniGame)
	{
		// Hiding before showing removes the previous game's UIs and leaves the new game's listed
		// UIs shown.
		this.HideAllMiniGameUIs(false);
		this.ShowMiniGameUI(miniGame);
		this.levelText.text = "Level " + this.gameManager.LevelNumber;
		this.gamePointsText.text = GameManager.GamePoints.ToString();
	}

	private void MiniGameController_OnGamePointsChanged(int change, bool playAnimation)
	{
		// Every change refreshes the total. A zero change clears the popup; a nonzero change
		// animates it, only when playAnimation is true.
		this.gamePointsText.text = GameManager.GamePoints.ToString();
		if (change == 0)
		{
			this.changePointsText.text = string.Empty;
			return;
		}
		if (playAnimation)
		{
			this.StartChangePointsTextAnimation(change);
		}
	}

	private void StartChangePointsTextAnimation(int change)
	{
		string prefix = string.Empty;
		if (change > 0)
		{
			prefix = "+";
			// Gains are green with a "+" prefix. Losses are red and keep the minus sign from int
			// formatting, so -2 shows "-2".
			this.changePointsText.color = new Color32(50, 168, 82, byte.MaxValue);
		}
		else if (change < 0)
		{
			this.changePointsText.color = new Color32(168, 51, 50, byte.MaxValue);
		}
		else
		{
			this.changePointsText.color = new Color32(168, 171, 49, byte.MaxValue);
		}
		float riseOffset = 5f;
		float popOffset = 5f;
		float fadeShortening = 0.5f;
		// Stops the previous popup before a new sequence is built from the current anchored
		// position.
		this._changePointsSequence.Kill(false);
		Sequence sequence = DOTween.Sequence();
		// The two steps take 0.3 s in total. First a 0.1 s linear rise of popOffset while fading
		// in, then a 0.2 s (0.7 - 0.5) ease-out rise of riseOffset more while fading out. From y =
		// 0 the targets are 5 and 10.
		sequence.Append(this._changePointsRectTransform.DOAnchorPosY(this._changePointsRectTransform.anchoredPosition.y + popOffset, 0.1f).SetEase(Ease.Linear));
		sequence.Join(this.changePointsText.DOFade(1f, 0.1f));
		sequence.Append(this._changePointsRectTransform.DOAnchorPosY(this._changePointsRectTransform.anchoredPosition.y + popOffset + riseOffset, 0.7f - fadeShortening).SetEase(Ease.OutQuad));
		sequence.Join(this.changePointsText.DOFade(0.0f, 0.7f - fadeShortening));
		sequence.OnStart(delegate
		{
			// Runs when the sequence starts playing. It calls DOKill on the text and its
			// RectTransform, then writes the label, so a change of 3 gives "+3".
			this._changePointsRectTransform.DOKill(false);
			this.changePointsText.DOKill(false);
			this.changePointsText.text = prefix + change;
		});
		// With auto-kill off, the finished sequence stays valid, so Restart can play it and the
		// next call can Kill it.
		sequence.SetAutoKill(false);
		this._changePointsSequence = sequence;
		this._changePointsSequence.Restart();
	}

	private void MiniGameUI_OnChangeInfoTextRequested(string text)
	{
		this.gameInfoText.text = text;
	}

	private void MiniGameUI_OnShowTutorialRequested(TutorialType tutorialType, Vector2? viewportPosition)
	{
		// Every tutorial uses a single hand from above; a null viewportPosition is passed on
		// unchanged.
		this.tutorialHandler.ShowPopup(tutorialType, TutorialHandler.ShowHandType.SingleHandFromAbove, viewportPosition);
	}

	private void MiniGameUI_OnHideTutorialRequested()
	{
		this.tutorialHandler.HidePopup();
	}

	private void HideAllMiniGameUIs(bool forceHide = false)
	{
		// forceHide hides every UI; otherwise GlobalEffect UIs are left as they are.
		if (forceHide)
		{
			foreach (KeyValuePair<string, BaseMiniGameUI> keyValuePair in this._miniGameUIDict)
			{
				keyValuePair.Value.Hide();
			}
			return;
		}
		foreach (KeyValuePair<string, BaseMiniGameUI> keyValuePair in this._miniGameUIDict)
		{
			if (keyValuePair.Value.showType != BaseMiniGameUI.ShowType.GlobalEffect)
			{
				keyValuePair.Value.Hide();
			}
		}
	}

	private void ShowMiniGameUI(BaseMiniGame miniGame)
	{
		foreach (string key in miniGame.MiniGameUIs)
		{
			// The indexer throws KeyNotFoundException for a name that no registered UI carries.
			this._miniGameUIDict[key].Show();
		}
	}

	private void HideMiniGameUI(BaseMiniGame miniGame)
	{
		foreach (string key in miniGame.MiniGameUIs)
		{
			this._miniGameUIDict[key].Hide();
		}
	}
}
