using System;
using Articy.TheGodfatherOfIdle;
using DG.Tweening;
using ZalnoRo.Sdk.GameAnalytics;
using ZalnoRo.Sdk.RemoteConfig;
using ZalnoRo.Sdk.RunAnalytics;
using ScriptableObjectDefinitions;
using SRDebugger.Services;
using UnityEngine;

namespace FidgetTradingRemasteredMiniGame
{
	/// <summary>
	/// Mini-game controller. It owns the deal-quality score, switches turns between the two sides
	/// and records the trade outcome in story variables.
	/// </summary>
	public class FidgetTradingRemasteredMiniGame : BaseMiniGame
	{
		public FidgetTradingTurnState TurnState { get; private set; }

		public FidgetTradingAction LastAction { get; private set; }

		public float DealQuality { get; private set; }

		public float DealQualityClamped
		{
			get
			{
				// The raw score runs from -1.666 to 1.666, but listeners and the opponent get it
				// squeezed to ±0.5. For example, 1.1 becomes 0.5.
				return Mathf.Clamp(this.DealQuality, -0.5f, 0.5f);
			}
		}

		public event Action<PlayerControllerBase> OnTurnSwitched;

		public event Action<float> OnDealQualityUpdate;

		protected override void OnMiniGameStart()
		{
			this.SetTurnState(FidgetTradingTurnState.MainPlayerTurn, FidgetTradingAction.None);
		}

		private void SetTurnState(FidgetTradingTurnState newTurnState, FidgetTradingAction lastAction)
		{
			this.TurnState = newTurnState;
			this.LastAction = lastAction;
			// This always passes the main player's controller, whichever side's turn begins.
			this.OnTurnSwitched?.Invoke(this.mainPlayerController);
		}

		private void MainPlayerController_OnTurnComplete(FidgetTradingAction chosenAction)
		{
			// The state is set before Tick, so the opponent acts while TurnState is already
			// OpponentTurn. It receives the clamped score.
			this.SetTurnState(FidgetTradingTurnState.OpponentTurn, chosenAction);
			this.opponentController.Tick(chosenAction, this.DealQualityClamped);
		}

		private void MainPlayerController_OnHandHitActionButton(FidgetTradingActionButton actionButton)
		{
			bool flag = true;
			if (actionButton.Action != FidgetTradingAction.Trade)
			{
				if (actionButton.Action != FidgetTradingAction.Deny)
				{
					global::UnityEngine.Debug.LogError("Couldn't map hit action to deal quality value");
				}
				else
				{
					this.DealQuality = this.DealQuality - 1.1f;
					flag = false;
				}
			}
			else
			{
				this.DealQuality = this.DealQuality + 1.1f;
			}
			// A nonzero score smaller in size than one step snaps to ±0.11. For example, 0.11 +
			// 1.1 - 1.1 snaps back to 0.11, and 0.11 - 1.1 = -0.99 becomes -0.11. An exact 0 is
			// left as is.
			if (this.DealQuality > 0f && this.DealQuality < 1.1f)
			{
				this.DealQuality = 0.11f;
			}
			else if (this.DealQuality < 0f && this.DealQuality > -1.1f)
			{
				this.DealQuality = -0.11f;
			}
			// For example, 1.21 + 1.1 = 2.31 is capped at 1.666.
			this.DealQuality = Mathf.Clamp(this.DealQuality, -1.666f, 1.666f);
			// A Deny changes the score without raising OnDealQualityUpdate. Listeners see it only
			// on the next throw.
			if (flag)
			{
				this.UpdateDealQuality();
			}
		}

		private void MainPlayerController_OnObjectThrown(ThrowObject throwObjet)
		{
			this.UpdateDealQuality();
		}

		private void OpponentController_OnTurnComplete(FidgetTradingAction chosenAction)
		{
			this.SetTurnState(FidgetTradingTurnState.MainPlayerTurn, chosenAction);
		}

		private void OpponentController_OnHandHitActionButton(FidgetTradingActionButton actionButton)
		{
			// Any button the opponent presses ends the whole trade.
			if (actionButton.Action == FidgetTradingAction.Trade)
			{
				this.TradeCompletedFully(true);
				return;
			}
			if (actionButton.Action == FidgetTradingAction.Deny)
			{
				this.TradeCompletedFully(false);
				return;
			}
			global::UnityEngine.Debug.LogError("Unexpected action hit on hand");
		}

		private void OpponentController_OnObjectThrown(ThrowObject throwObjet)
		{
			this.UpdateDealQuality();
		}

		private void TradeCompletedFully(bool success)
		{
			// Thresholds are stored in tenths, so 3 means 0.3. They are compared against the
			// unclamped score.
			float num = (float)ArticyGlobalVariables.Default.FidgetTrading.DealGoodThreshold / 10f;
			float num2 = (float)ArticyGlobalVariables.Default.FidgetTrading.DealNeutralThreshold / 10f;
			// Above the good threshold gives 1. Below the neutral threshold gives 3. Otherwise,
			// including exact threshold values, it gives 2.
			bool flag = this.DealQuality > num;
			if (flag)
			{
				ArticyGlobalVariables.Default.FidgetTrading.LastTradeType = 1;
			}
			else
			{
				bool flag2 = this.DealQuality < num2;
				if (flag2)
				{
					ArticyGlobalVariables.Default.FidgetTrading.LastTradeType = 3;
				}
				else
				{
					ArticyGlobalVariables.Default.FidgetTrading.LastTradeType = 2;
				}
			}
			ArticyGlobalVariables.Default.FidgetTrading.LastTradeResult = this.DealQuality;
			ArticyGlobalVariables.Default.FidgetTrading.LastTradeResultModified = this.DealQualityClamped;
			// Outside the tutorial nothing is logged here. Phase8 logs Trade, Phase10 logs
			// nothing, and other tutorial phases log Deny.
			if (base.FtueManager.IsInFtue)
			{
				ETutorialMiniGamePhase eTutorialMiniGamePhase = this.mainPlayerController.TutorialMiniGamePhase;
				bool flag3 = eTutorialMiniGamePhase != ETutorialMiniGamePhase.Phase8;
				if (flag3)
				{
					bool flag4 = eTutorialMiniGamePhase != ETutorialMiniGamePhase.Phase10;
					if (flag4)
					{
						RunAnalytics.Instance.MiniGames.Interaction.FidgetTrading.Deny.Trade();
					}
				}
				else
				{
					RunAnalytics.Instance.MiniGames.Interaction.FidgetTrading.Trade.Trade();
				}
			}
			base.MiniGameSuccess(true, null);
		}

		private void UpdateDealQuality()
		{
			float dealQualityClamped = this.DealQualityClamped;
			this.OnDealQualityUpdate?.Invoke(dealQualityClamped);
		}

		[Header("References")]
		public MainPlayerController mainPlayerController;

		public OpponentController opponentController;

		[Header("Settings")]
		public ThrowObject[] throwObjectList;

		private const float DealQualityLimitingPercentage = 0.5f;
	}
}
