/*
 * Plays the opponent's side automatically: it launches its twelve items at start. Each time it
 * gets the turn, it uses the deal score to decide whether its hand presses Trade or Deny, either
 * at once or after a short random delay.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace FidgetTradingRemasteredMiniGame
{
	public class OpponentController : PlayerControllerBase
	{
		private const int MinTradeActionTurnCount = 2;

		private const int MaxTradeActionTurnCount = 3;

		private const int MinDenyActionTurnCount = 4;

		private const int MaxDenyActionTurnCount = 5;

		private int _tradeActionTurnCount;

		private int _denyActionTurnCount;

		private float tradeQualityThreshold;

		private float denyQualityThreshold;

		private int safeTurnCount;

		private int enoughTurnCount;

		protected override void OnInitialize()
		{
			// All twelve items are created and launched at once, with no delay.
			for (int i = 0; i < 12; i++)
			{
				ThrowObject throwObject = this.TakableObjectFactory(null, false);
				throwObject.StartFlying();
			}
		}

		protected override void OnSetTurn(FidgetTradingAction otherSideAction, float dealQuality)
		{
			// Checks run in order. An immediate Trade needs the score at or above
			// tradeQualityThreshold after enough trade turns. An immediate Deny needs it at or
			// above denyQualityThreshold after safeTurnCount deny turns. Otherwise a coin flip
			// picks a delayed answer.
			if (dealQuality >= this.tradeQualityThreshold && this._tradeActionTurnCount >= MinTradeActionTurnCount)
			{
				this.PlayHandButtonClick(this.tradeButton.action);
			}
			else
			{
				if (dealQuality >= this.denyQualityThreshold && this._denyActionTurnCount >= this.safeTurnCount)
				{
					this.PlayHandButtonClick(this.denyButton.action);
				}
				else
				{
					if (Random.Range(0f, 1f) < 0.5f || (dealQuality >= this.tradeQualityThreshold && this._tradeActionTurnCount >= MaxTradeActionTurnCount))
					{
						// Delays are drawn fresh each turn: Deny waits 1.5 to 2 seconds, Trade 1.5
						// to 2.4.
						base.StartCoroutine(this.DelayedPlayHandButtonClick(FidgetTradingAction.Deny, Random.Range(1.5f, 2f)));
					}
					else
					{
						base.StartCoroutine(this.DelayedPlayHandButtonClick(FidgetTradingAction.Trade, Random.Range(1.5f, 2.4f)));
					}
				}
			}
		}

		private IEnumerator DelayedPlayHandButtonClick(FidgetTradingAction action, float delay)
		{
			yield return new WaitForSeconds(delay);
			// The action is checked only after the wait, and only Trade and Deny map to a button.
			if (action == FidgetTradingAction.Trade)
			{
				this.PlayHandButtonClick(this.tradeButton.action);
			}
			else
			{
				if (action == FidgetTradingAction.Deny)
				{
					this.PlayHandButtonClick(this.denyButton.action);
				}
				else
				{
					global::UnityEngine.Debug.LogError("Unexpected action");
				}
			}
		}

		private IEnumerator DelayedThrowObjectToBoard(ThrowObject throwObject, float delay)
		{
			yield return new WaitForSeconds(delay);
			throwObject.StartFlying();
		}

		private enum DealQualityOpinion
		{
			Good,
			Neutral,
			Bad
		}
	}
}
