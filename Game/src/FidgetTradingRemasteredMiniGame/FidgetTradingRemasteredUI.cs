/*
 * Runs the trading mini-game's screen. On start it fades the panels in, hooks the controllers'
 * events and enables a tap-to-throw button for each item the main player holds. A tap gives the
 * main player controller its turn against the other side's action and the current deal quality,
 * removes the item from the player's list and plays a haptic chosen by the sub-round. Controller
 * events then lock and unlock the buttons and bounce the info text, while LateUpdate shows the
 * active sub-round's title and rate every frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

namespace FidgetTradingRemasteredMiniGame
{
	public class FidgetTradingRemasteredUI : BaseMiniGameUI
	{
		private void Awake()
		{
			// Stores the info text's resting height once; every bounce in StartInfoTextAnimation
			// is measured from this height and ends back on it.
			this._infoTextCenterY = this.infoTextTransform.anchoredPosition.y;
		}

		protected override void OnStartMiniGame(BaseMiniGame miniGame)
		{
			this._miniGame = (FidgetTradingRemasteredMiniGame)miniGame;
			// The game is reused when the level comes round again: its handlers below are added on
			// the first start only, and the items answer taps and the progress starts over.
			bool firstStart = !this._miniGame.MainPlayerController.IsInitialized;
			this.throwItemContainer.blocksRaycasts = true;
			// The progress fill starts empty and climbs in LateUpdate; the arrow fill starts full
			// and drains there during the Match sub-round.
			this.progressBatImage.fillAmount = 0f;
			this.progressArrowImage.fillAmount = 1f;
			this.itemAreaContainer.DOFade(1f, 0.5f);
			this.uiContainer.DOFade(1f, 0.5f);
			this.optionUndealedButtonContainer.DOFade(1f, 0.5f);
			this.optionUndealedButtonContainer.transform.DOLocalMoveY(0f, 0.5f, false).SetEase(Ease.Linear);
			// These two handlers are added on every start, so OnFinishGame must remove them, or
			// the next start would call each of them twice.
			this._miniGame.OnDealQualityUpdate += this.MiniGame_OnDealQualityUpdate;
			this._miniGame.MainPlayerController.OnInventoryUpdate += this.MainPlayerController_OnInventoryUpdate;
			if (firstStart) this._miniGame.MainPlayerController.OnObjectThrown += delegate
			{
				this.throwItemContainer.blocksRaycasts = false;
			};
			// Initialize returns at once after its first call, so each controller keeps the item
			// list it was given at the first start.
			this._miniGame.MainPlayerController.Initialize(this._miniGame.MainPlayerThrowObjects.ToArray());
			this._miniGame.OtherSidePlayerController.Initialize(this._miniGame.OtherSidePlayerThrowObjects.ToArray());
			if (firstStart) this._miniGame.MainPlayerController.OnTurnComplete += delegate(FidgetTradingAction chosenAction)
			{
				this.StartInfoTextAnimation();
				this.SetButtonsInteractable(true);
			};
			if (firstStart) this._miniGame.OtherSidePlayerController.OnTurnComplete += delegate(FidgetTradingAction chosenAction)
			{
				this.StartInfoTextAnimation();
			};
			if (firstStart) this._miniGame.MainPlayerController.OnHandHitActionButton += delegate(FidgetTradingActionButton actionButton)
			{
				this.SetButtonsInteractable(false);
			};
			this._throwItemButtons = this.throwItemContainer.GetComponentsInChildren<ThrowItemButton>(true);
			for (int i = 0; i < this._throwItemButtons.Length; i++)
			{
				ThrowItemButton itemButton = this._throwItemButtons[i];
				// A button is live only if its object is in the controller's list; the other
				// buttons show a count of zero and stay disabled.
				if (this._miniGame.MainPlayerController.ThrowObjectList.Any((ThrowObject p) => p == itemButton.ThrowObject))
				{
					itemButton.SetItemCount(1);
					itemButton.SetEnabled(true);
					if (firstStart) itemButton.OnClick += delegate
					{
						// Rest scale and rotation are restored first, so each punch and shake
						// starts from the button's rest pose; SetLink ties both tweens to the
						// button's GameObject.
						itemButton.transform.localScale = Vector3.one;
						itemButton.transform.localRotation = Quaternion.identity;
						itemButton.transform.DOPunchPosition(Vector2.up * 45f, 0.5f, 10, 5f, false).SetLink(itemButton.gameObject);
						itemButton.transform.DOShakeRotation(0.5f, itemButton.transform.forward * 15f, 10, 90f, false).SetLink(itemButton.gameObject);
						this.ThrowItemButton_OnClick(itemButton.ThrowObject);
					};
				}
				else
				{
					itemButton.SetItemCount(0);
					itemButton.SetEnabled(false);
				}
			}
			this.StartInfoTextAnimation();
		}

		protected override void OnFinishGame(BaseMiniGame miniGame)
		{
			this.uiContainer.DOFade(0f, 0.5f);
			this.optionUndealedButtonContainer.DOFade(0f, 0.5f);
			if (this._miniGame != null)
			{
				this._miniGame.OnDealQualityUpdate -= this.MiniGame_OnDealQualityUpdate;
				this._miniGame.MainPlayerController.OnInventoryUpdate -= this.MainPlayerController_OnInventoryUpdate;
			}
		}

		/// <summary>
		/// The text rises 25 units over 0.25 s. Unless the game is over by then, it drops to 40
		/// below rest in 0.1 s and returns to rest in 0.15 s. If the game completes during the
		/// rise, the text stays 25 units up.
		/// </summary>
		private void StartInfoTextAnimation()
		{
			this.infoTextTransform.DOAnchorPosY(this._infoTextCenterY + 25f, 0.25f, false).SetEase(Ease.Linear).OnComplete(delegate()
			{
				if (this._miniGame.IsGameCompleted)
				{
					return;
				}
				this.infoTextTransform.DOAnchorPosY(this._infoTextCenterY - 40f, 0.1f, false).SetEase(Ease.OutQuint).OnComplete(delegate()
				{
					this.infoTextTransform.DOAnchorPosY(this._infoTextCenterY, 0.15f, false).SetEase(Ease.Linear);
				});
			});
		}

		private void LateUpdate()
		{
			if (this._miniGame != null)
			{
				FidgetTradingRemasteredMiniGame.SubRound activeSubRound = this._miniGame.GetActiveSubRound();
				float subRoundRate = this._miniGame.GetSubRoundRate(activeSubRound);
				// The rate is truncated, not rounded: 0.457 becomes 45, shown as "%45".
				this.percentText.text = "%" + ((int)(subRoundRate * 100f)).ToString();
				// The fill chases the rate at half the bar per second and never shrinks here; it
				// can pass the rate by up to one frame's step.
				if (this.progressBatImage.fillAmount < subRoundRate)
				{
					this.progressBatImage.fillAmount += Time.deltaTime * 0.5f;
				}
				this.infoText.text = activeSubRound.RoundTitle;
				if (activeSubRound.RoundType == FidgetTradingRemasteredMiniGame.SubRoundType.Match)
				{
					// Drains half the arrow per second, so a full arrow is empty two seconds into
					// Match; Image keeps the fill within 0 to 1.
					this.progressArrowImage.fillAmount -= Time.deltaTime * 0.5f;
				}
			}
		}

		/// <summary>
		/// Only the buttons of items the player still holds can be enabled.
		/// </summary>
		private void SetButtonsInteractable(bool interactable)
		{
			for (int i = 0; i < this._throwItemButtons.Length; i++)
			{
				ThrowItemButton itemButton = this._throwItemButtons[i];
				// Each tap removes its item from MainPlayerThrowObjects, so a thrown item's button
				// stays off even when the turn ends with true.
				itemButton.SetEnabled(interactable && this._miniGame.MainPlayerThrowObjects.Contains(itemButton.ThrowObject));
			}
		}

		private void MiniGame_OnDealQualityUpdate(float dealQuality)
		{
			this.dealQualityBar.SetTargetDealQuality(dealQuality);
		}

		private void MainPlayerController_OnInventoryUpdate()
		{
			this.itemAreaContainer.DOFade(this._miniGame.MainPlayerThrowObjects.Count <= 0 ? 0.25f : 1f, 0.5f);
		}

		private void ThrowItemButton_OnClick(ThrowObject throwObject)
		{
			// The turn is set before the item leaves the list. It uses the other side's action and
			// the deal quality as they are at the moment of the tap.
			this._miniGame.MainPlayerController.SetTurn(this._miniGame.OtherSidePlayerController.GetSideAction(), this._miniGame.DealQuality);
			this._miniGame.MainPlayerThrowObjects.Remove(throwObject);
			this.throwItemContainer.blocksRaycasts = true;
			// The haptic depends on the sub-round active at the tap: a selection tick before the
			// deal, a light impact during it and a warning in Match.
			switch (this._miniGame.GetActiveSubRound().RoundType)
			{
			case FidgetTradingRemasteredMiniGame.SubRoundType.BeforeDeal:
				MMVibrationManager.Haptic(HapticTypes.Selection, false);
				break;
			case FidgetTradingRemasteredMiniGame.SubRoundType.Deal:
				MMVibrationManager.Haptic(HapticTypes.LightImpact, false);
				break;
			case FidgetTradingRemasteredMiniGame.SubRoundType.Match:
				MMVibrationManager.Haptic(HapticTypes.Warning, false);
				break;
			}
		}

		[Header("References")]
		public CanvasGroup throwItemContainer;

		public DealQualityBar dealQualityBar;

		public RectTransform infoTextTransform;

		public CanvasGroup itemAreaContainer;

		public CanvasGroup uiContainer;

		public CanvasGroup optionUndealedButtonContainer;

		public Text percentText;

		public Text infoText;

		public Image progressBatImage;

		public Image progressArrowImage;

		private ThrowItemButton[] _throwItemButtons;

		private Sequence[] _throwItemButtonSequences;

		/// <summary>
		/// Set in OnStartMiniGame and null until then, which is what LateUpdate and OnFinishGame
		/// check.
		/// </summary>
		private FidgetTradingRemasteredMiniGame _miniGame;

		private float _infoTextCenterY;
	}
}
