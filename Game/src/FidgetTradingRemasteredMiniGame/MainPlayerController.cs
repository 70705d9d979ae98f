/*
 * Drives the main player's side: the Deny, More and Trade buttons end the player's turn, and a
 * shuffled inventory of twelve items feeds throws. Button handlers act only while the game's
 * TurnState is MainPlayer. Depending on the tutorial phase they record analytics, make the hand
 * press Deny or Trade, and pass the chosen action to CompleteTurn. OnInitialize must run before
 * ThrowFromInventory or GetNextShuffledObject, since it builds Inventory and the shuffle order
 * they read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using ZalnoRo.Sdk.RunAnalytics;
using TMPro;
using UnityEngine;

namespace FidgetTradingRemasteredMiniGame
{
	public class MainPlayerController : PlayerControllerBase
	{
		public ThrowObject[] Inventory { get; private set; }

		public event Action OnInventoryUpdate;

		protected override void OnInitialize()
		{
			this.denyButton.OnClick += this.DenyButtonClicked;
			this.moreButton.OnClick += this.MoreButtonClicked;
			this.tradeButton.OnClick += this.TradeButtonClicked;
			List<ThrowObject> list = new List<ThrowObject>();
			for (int i = 0; i < 12; i++)
			{
				list.Add(this.TakableObjectFactory(i, false));
			}
			this.Inventory = list.ToArray();
			// Fisher–Yates shuffle of 0 to 11. Random.Range with ints excludes its maximum, so
			// step num swaps slot num with a slot from 0 to num; at num = 11, any of the twelve
			// can land last.
			this._shuffledObjectIndexes = new int[12];
			for (int num = 0; num < 12; num++)
			{
				this._shuffledObjectIndexes[num] = num;
			}
			for (int num = 11; num > 0; num--)
			{
				this._shufflePinIndex = UnityEngine.Random.Range(0, num + 1);
				int num2 = this._shuffledObjectIndexes[num];
				this._shuffledObjectIndexes[num] = this._shuffledObjectIndexes[this._shufflePinIndex];
				this._shuffledObjectIndexes[this._shufflePinIndex] = num2;
			}
			// The pin served as the swap target; from here on it is the cursor
			// GetNextShuffledObject starts from.
			this._shufflePinIndex = 0;
			List<ThrowObject> list2 = new List<ThrowObject>();
			for (int k = 0; k < 12; k++)
			{
				list2.Add(this.TakableObjectFactory(this._shuffledObjectIndexes[k], true));
			}
			this.Inventory = list2.ToArray();
		}

		protected override void OnSetTurn(FidgetTradingAction otherSideAction, float dealQuality)
		{
			// The deny button gets the opponent's last action and the score the game passed to
			// SetTurn.
			this.denyButton.SetDealQualityOpinion(otherSideAction, dealQuality);
		}

		private void DenyButtonClicked()
		{
			this.DenyButtonClicked(true);
		}

		private void MoreButtonClicked()
		{
			this.DenyButtonClicked(false);
			// The text stays visible until OnMiniGameStart hides it again.
			this.mfgtMoretext.gameObject.SetActive(true);
		}

		/// <summary>
		/// Deny or More ends the player's turn; only Deny is pressed by the hand, which counts
		/// against the deal. Clicks outside the player's turn are ignored.
		/// </summary>
		private void DenyButtonClicked(bool isDeny)
		{
			FidgetTradingRemasteredMiniGame fidgetTradingRemasteredMiniGame = base.MiniGameController as FidgetTradingRemasteredMiniGame;
			if (fidgetTradingRemasteredMiniGame.TurnState != FidgetTradingTurnState.MainPlayer)
			{
				return;
			}
			FidgetTradingAction chosenAction = isDeny ? FidgetTradingAction.Deny : FidgetTradingAction.More;
			if (isDeny)
			{
				this.PlayHandButtonClick(chosenAction);
			}
			base.CompleteTurn(chosenAction);
		}

		private void TradeButtonClicked()
		{
			FidgetTradingRemasteredMiniGame fidgetTradingRemasteredMiniGame = base.MiniGameController as FidgetTradingRemasteredMiniGame;
			if (fidgetTradingRemasteredMiniGame.TurnState == FidgetTradingTurnState.MainPlayer)
			{
				// Outside the tutorial and in Phase17 a Trade is recorded, and Phase19, 20, 21 and
				// 22 record nothing. Any other tutorial phase records a Throw.
				if (base.TutorialMiniGamePhase != ETutorialMiniGamePhase.NotInTutorial)
				{
					if (base.TutorialMiniGamePhase != ETutorialMiniGamePhase.Phase17)
					{
						if (base.TutorialMiniGamePhase != ETutorialMiniGamePhase.Phase19 && base.TutorialMiniGamePhase != ETutorialMiniGamePhase.Phase20 && base.TutorialMiniGamePhase != ETutorialMiniGamePhase.Phase21 && base.TutorialMiniGamePhase != ETutorialMiniGamePhase.Phase22)
						{
							RunAnalytics.Instance.MiniGames.Interaction.FidgetTrading.Throw.Throw();
						}
					}
					else
					{
						RunAnalytics.Instance.MiniGames.Interaction.FidgetTrading.Trade.Trade();
					}
				}
				else
				{
					RunAnalytics.Instance.MiniGames.Interaction.FidgetTrading.Trade.Trade();
				}
				this.PlayHandButtonClick(FidgetTradingAction.Trade);
				base.CompleteTurn(FidgetTradingAction.Trade);
			}
		}

		public void ThrowFromInventory(ThrowObject throwObject)
		{
			// The VimOfJealousy item records Jealousy with the current perfect streak and sets a
			// flag that silences Throw analytics for every later throw.
			if (throwObject.ThrowObjectType == ThrowObjectType.VimOfJealousy)
			{
				RunAnalytics.Instance.MiniGames.Interaction.FidgetTrading.Jealousy.Jealousy(base.OverallPerfectStreak);
				base.VimOfJealousyThrown = true;
			}
			else
			{
				if (!base.VimOfJealousyThrown)
				{
					RunAnalytics.Instance.MiniGames.Interaction.FidgetTrading.Throw.Throw();
				}
			}
			// Items are matched by type, not by reference: only the first Inventory entry of that
			// type is launched. If none matches, nothing flies, though analytics were already
			// recorded.
			foreach (ThrowObject throwObject2 in this.Inventory)
			{
				if (throwObject2.ThrowObjectType == throwObject.ThrowObjectType)
				{
					throwObject2.StartFlying();
					break;
				}
			}
		}

		/// <summary>
		/// Returns the first item not UsedUp, starting at the pin and wrapping from 11 to 0, for at
		/// most twelve checks, and raises OnInventoryUpdate for each used-up item passed over. The
		/// pin rests on the item found, so repeated calls return it until it is used up. Null means
		/// all twelve are used up.
		/// </summary>
		private ThrowObject GetNextShuffledObject()
		{
			for (int attempt = 0; attempt < 12; attempt++)
			{
				ThrowObject throwObject = this.Inventory[this._shuffledObjectIndexes[this._shufflePinIndex]];
				if (!throwObject.UsedUp)
				{
					return throwObject;
				}
				this._shufflePinIndex++;
				if (this._shufflePinIndex >= 12)
				{
					this._shufflePinIndex = 0;
				}
				this.OnInventoryUpdate?.Invoke();
			}
			return null;
		}

		public TextMeshPro mfgtMoretext;

		private int[] _shuffledObjectIndexes;

		private int _shufflePinIndex;
	}
}
