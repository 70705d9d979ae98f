/*
 * Runs a two-sided trading mini-game in which the main player and an opponent take turns, and hand
 * presses and throws move a shared deal score. Awake wires both controllers' events here and
 * snapshots the player's starting items. OnMiniGameStart must then reset the score, items and
 * controllers and give the first turn to the player. After the player's turn the opponent gets the
 * last action and the clamped score. When the opponent's hand hits Trade or Deny, a grade and both
 * scores go to the Articy globals and the mini-game finishes.
 */
using System;
using System.Collections.Generic;
using Articy.GlobalVariables;
using DG.Tweening;
using ZalnoRo.Sdk.RunAnalytics;
using UnityEngine;

namespace FidgetTradingRemasteredMiniGame
{
	public class FidgetTradingRemasteredMiniGame : BaseMiniGame
	{
		public FidgetTradingTurnState TurnState { get; private set; }

		public FidgetTradingAction LastAction { get; private set; }

		/// <summary>
		/// Raw score, changed only by the main player's hand presses and kept between -1.666 and
		/// 1.666; the finished trade is graded on this value, not the clamped one.
		/// </summary>
		public float DealQuality { get; private set; }

		/// <summary>
		/// This is the score as listeners and the opponent see it: a raw 1.666 reads as 0.5, while
		/// a raw -0.11 stays -0.11.
		/// </summary>
		public float DealQualityClamped
		{
			get
			{
				return Mathf.Clamp(this.DealQuality, -DealQualityLimitingPercentage, DealQualityLimitingPercentage);
			}
		}

		/// <summary>
		/// Raised on every turn change with the main player's controller as argument, whichever
		/// side now acts; TurnState and LastAction tell the sides apart.
		/// </summary>
		public event Action<PlayerControllerBase> OnTurnSwitched;

		/// <summary>
		/// Carries DealQualityClamped, never the raw score; raised after throws from either side
		/// and after the player's Trade press, but not after Deny.
		/// </summary>
		public event Action<float> OnDealQualityUpdate;

		/// <summary>
		/// Set once the opponent's answer has ended the trade.
		/// </summary>
		public bool IsGameCompleted { get; private set; }

		public MainPlayerController MainPlayerController => this.mainPlayerController;

		public OpponentController OtherSidePlayerController => this.opponentController;

		private void Awake()
		{
			this.mainPlayerController.OnTurnComplete += this.MainPlayerController_OnTurnComplete;
			this.mainPlayerController.OnHandHitActionButton += this.MainPlayerController_OnHandHitActionButton;
			this.mainPlayerController.OnObjectThrown += this.MainPlayerController_OnObjectThrown;
			this.opponentController.OnTurnComplete += this.OpponentController_OnTurnComplete;
			this.opponentController.OnHandHitActionButton += this.OpponentController_OnHandHitActionButton;
			this.opponentController.OnObjectThrown += this.OpponentController_OnObjectThrown;
			// The inspector-set list is copied once, so each OnMiniGameStart can rebuild
			// MainPlayerThrowObjects from it after the list has shrunk.
			this._mainPlayerStartThrowObjects = this.MainPlayerThrowObjects.ToArray();
		}

		protected override void OnMiniGameStart()
		{
			// The object is reused when the level comes round again, so the deal starts over from
			// nothing thrown, each side's objects back in place.
			this.DealQuality = 0f;
			this.IsGameCompleted = false;
			this.MainPlayerThrowObjects = new List<ThrowObject>(this._mainPlayerStartThrowObjects);
			this.mainPlayerController.ResetAll();
			this.mainPlayerController.mfgtMoretext.gameObject.SetActive(false);
			this.opponentController.ResetAll();
			this.SetTurnState(FidgetTradingTurnState.MainPlayer, FidgetTradingAction.None);
		}

		private void SetTurnState(FidgetTradingTurnState newTurnState, FidgetTradingAction lastAction)
		{
			this.TurnState = newTurnState;
			this.LastAction = lastAction;
			this.OnTurnSwitched?.Invoke(this.mainPlayerController);
		}

		private void MainPlayerController_OnTurnComplete(FidgetTradingAction chosenAction)
		{
			// The state is set before SetTurn, so the opponent acts while TurnState is already
			// Opponent. It receives the clamped score.
			this.SetTurnState(FidgetTradingTurnState.Opponent, chosenAction);
			this.opponentController.SetTurn(chosenAction, this.DealQualityClamped);
		}

		private void MainPlayerController_OnHandHitActionButton(FidgetTradingActionButton actionButton)
		{
			bool flag = true;
			// Trade adds 1.1 and Deny subtracts 1.1 but skips the broadcast, so listeners see a
			// Deny's effect only at the next throw or Trade press.
			if (actionButton.action != FidgetTradingAction.Trade)
			{
				if (actionButton.action != FidgetTradingAction.Deny)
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
			// A result strictly between zero and 1.1 in either direction snaps to 0.11 with its
			// sign: a clamped 1.666 minus 1.1 gives 0.566, which becomes 0.11, while 1.1 minus 1.1
			// gives exactly 0 and stays 0.
			if (this.DealQuality > 0f && this.DealQuality < 1.1f)
			{
				this.DealQuality = 0.11f;
			}
			else if (this.DealQuality < 0f && this.DealQuality > -1.1f)
			{
				this.DealQuality = -0.11f;
			}
			// Two Trades from zero give 2.2, which is held here at 1.666; DealQualityClamped then
			// reports 0.5.
			this.DealQuality = Mathf.Clamp(this.DealQuality, -1.666f, 1.666f);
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
			this.SetTurnState(FidgetTradingTurnState.MainPlayer, chosenAction);
		}

		private void OpponentController_OnHandHitActionButton(FidgetTradingActionButton actionButton)
		{
			// Either answer from the opponent's hand ends the trade; any other action leaves it
			// running and logs an error.
			if (actionButton.action == FidgetTradingAction.Trade)
			{
				this.TradeCompletedFully(true);
				return;
			}
			if (actionButton.action == FidgetTradingAction.Deny)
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
			// The Articy thresholds are stored ten times larger than the score: a
			// DealGoodThreshold of 5 means a raw score above 0.5 is graded 1.
			float goodThreshold = ArticyGlobalVariables.Default.FidgetTrading.DealGoodThreshold / 10f;
			float neutralThreshold = ArticyGlobalVariables.Default.FidgetTrading.DealNeutralThreshold / 10f;
			// The grade is 1 above the good cutoff and 3 below the neutral cutoff. It is 2 between
			// them or exactly on either cutoff.
			if (this.DealQuality > goodThreshold)
			{
				ArticyGlobalVariables.Default.FidgetTrading.LastTradeType = 1;
			}
			else
			{
				if (this.DealQuality < neutralThreshold)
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
			// In the tutorial, Phase8 records a trade, Phase10 records nothing, and every other
			// tutorial phase records a deny.
			if (this.FtueManager.IsInFtue)
			{
				ETutorialMiniGamePhase eTutorialMiniGamePhase = this.mainPlayerController.TutorialMiniGamePhase;
				if (eTutorialMiniGamePhase != ETutorialMiniGamePhase.Phase8)
				{
					if (eTutorialMiniGamePhase != ETutorialMiniGamePhase.Phase10)
					{
						RunAnalytics.Instance.MiniGames.Interaction.FidgetTrading.Deny.Trade();
					}
				}
				else
				{
					RunAnalytics.Instance.MiniGames.Interaction.FidgetTrading.Trade.Trade();
				}
			}
			// Set before FinishMiniGame, so anything it triggers already sees the Match sub-round.
			this.IsGameCompleted = true;
			base.FinishMiniGame(1f, null);
		}

		private void UpdateDealQuality()
		{
			this.OnDealQualityUpdate?.Invoke(this.DealQualityClamped);
		}

		/// <summary>
		/// Before the player's first throw the deal has not begun; it runs until the opponent's
		/// answer completes the game, which is the match.
		/// </summary>
		public SubRound GetActiveSubRound()
		{
			SubRoundType roundType = SubRoundType.BeforeDeal;
			if (this.IsGameCompleted)
			{
				roundType = SubRoundType.Match;
			}
			else if (this.MainPlayerThrowObjects.Count < this.mainPlayerController.ThrowObjectList.Length)
			{
				roundType = SubRoundType.Deal;
			}
			// Array.Find returns the first configured entry of that type, or null when subRounds
			// has none.
			return Array.Find(this.subRounds, subRound => subRound.RoundType == roundType);
		}

		/// <summary>
		/// How far the trade has got, from 0 to 1: nothing before the deal, the share of the
		/// player's items thrown during it, and all of it at the match.
		/// </summary>
		public float GetSubRoundRate(SubRound subRound)
		{
			switch (subRound.RoundType)
			{
			case SubRoundType.BeforeDeal:
				return 0f;
			case SubRoundType.Deal:
				// Share of the starting items already thrown: with 12 in ThrowObjectList and 9
				// left, 1 - 9/12 = 0.25.
				return 1f - (float)this.MainPlayerThrowObjects.Count / this.mainPlayerController.ThrowObjectList.Length;
			default:
				return 1f;
			}
		}

		public enum SubRoundType
		{
			BeforeDeal,
			Deal,
			Match
		}

		/// <summary>
		/// A stage of the trade and the title shown for it.
		/// </summary>
		[Serializable]
		public class SubRound
		{
			public string RoundTitle;

			public SubRoundType RoundType;
		}

		[Header("References")]
		public MainPlayerController mainPlayerController;

		public OpponentController opponentController;

		public FtueManager FtueManager;

		[Header("Settings")]
		public ThrowObject[] throwObjectList;

		/// <summary>
		/// The items on each side of the table; a thrown item leaves the main player's list.
		/// </summary>
		public List<ThrowObject> MainPlayerThrowObjects;

		public List<ThrowObject> OtherSidePlayerThrowObjects;

		public SubRound[] subRounds;

		private const float DealQualityLimitingPercentage = 0.5f;

		private ThrowObject[] _mainPlayerStartThrowObjects;
	}
}
