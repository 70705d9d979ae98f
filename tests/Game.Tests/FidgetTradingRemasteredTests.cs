/*
 * Plays Fidget Trading Remastered by clicking items to throw and tapping action buttons. It then
 * checks turn state, deal quality, the UI texts, and the results written to global Articy
 * variables and run analytics. The constructor seeds Unity's random, clears analytics, zeroes both
 * deal thresholds, initializes the UI with the controller, and logs finishes and each deal-quality
 * update. A round runs throw, action, then the opponent's answer after a delay, which is why tests
 * run time before reading results.
 */
using System.Collections.Generic;
using Articy.GlobalVariables;
using FidgetTradingRemasteredMiniGame;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZalnoRo.Sdk.RunAnalytics;
using TradingGame = FidgetTradingRemasteredMiniGame.FidgetTradingRemasteredMiniGame;

namespace Game.Tests
{
    /// <summary>
    /// Fidget Trading Remastered's rules: an item thrown opens the player's turn, the action button chosen moves the deal and
    /// hands the turn over, and the opponent's answer ends the trade, writing its result.
    /// </summary>
    public class FidgetTradingRemasteredTests : EngineTestBase
    {
        private readonly TradingGame _game;
        private readonly FidgetTradingRemasteredUI _ui;
        private readonly List<string> _log = new List<string>();
        private readonly List<float> _deals = new List<float>();
        /// <summary>
        /// These global variables outlive a test, so the constructor resets the ones the tests rely
        /// on.
        /// </summary>
        private static FidgetTradingVariables Articy => ArticyGlobalVariables.Default.FidgetTrading;

        public FidgetTradingRemasteredTests()
        {
            // A fixed seed keeps the opponent's choices the same on every run, such as the deny
            // answer asserted below.
            Random.InitState(7);
            RunAnalytics.Instance.Events.Clear();
            // With both thresholds at zero, a trade's 1.1 result is written as good, type 1.
            Articy.DealGoodThreshold = 0;
            Articy.DealNeutralThreshold = 0;
            var controller = ControllerFor(Boot.Scenes.FidgetTradingRemastered.Build, out _game);
            _ui = UnityEngine.Object.FindObjectOfType<FidgetTradingRemasteredUI>(true);
            _ui.Initialize(controller);
            controller.OnMiniGameFinished += g => _log.Add("finished");
            _game.OnDealQualityUpdate += _deals.Add;
            controller.CreateLevel(_game.ID);
            controller.StartLevel();
        }

        private static void Tap(FidgetTradingActionButton button)
        {
            Vector2 screen = Camera.main.WorldToScreenPoint(button.transform.position);
            EngineHost.PointerDown(screen);
            EngineHost.Step();
            EngineHost.PointerUp(screen);
            EngineHost.Step();
        }

        /// <summary>
        /// Items are UI objects clicked by name, and the Click result shows whether the item still
        /// answers.
        /// </summary>
        private void ThrowItem(string name)
        {
            Assert.True(EngineHost.Click(name));
            EngineHost.Step();
        }

        [Fact]
        public void ATradeTheOpponentDeniesWinsAndWritesAGoodDeal()
        {
            ThrowItem("Item1");
            Tap(_game.mainPlayerController.tradeButton);
            // The deal quality is reported the moment the trade button is tapped.
            Assert.Equal(new[] { 0.5f }, _deals);
            EngineHost.Run(2f);

            Assert.Equal(new[] { "finished" }, _log);
            Assert.Equal(FidgetTradingAction.Deny, _game.opponentController.GetSideAction());
            // A trade the opponent denies writes type 1, result 1.1 and modified result 0.5.
            Assert.Equal((1, 1.1f, 0.5f), (Articy.LastTradeType, Articy.LastTradeResult, Articy.LastTradeResultModified));
            Assert.Equal(new[] { "FidgetTrading.Trade.Trade" }, RunAnalytics.Instance.Events);
            // Quality 0.5 puts the bar's pin at x 200 and shows 100 percent.
            Assert.Equal(200f, _ui.dealQualityBar.pinImage.rectTransform.anchoredPosition.x, 1);
            Assert.Equal("Deal!", _ui.infoText.text);
            Assert.Equal("%100", _ui.percentText.text);
        }

        [Fact]
        public void TheActionButtonsWaitForAnItemAndAThrownItemCannotBeThrownAgain()
        {
            // Tapped before any item is thrown, the button does nothing and the prompt stays.
            Tap(_game.mainPlayerController.tradeButton);
            EngineHost.Run(2f);
            Assert.Empty(_log);
            Assert.Equal("Throw an item", _ui.infoText.text);

            ThrowItem("Item2");
            Assert.Equal("Make a deal", _ui.infoText.text);
            Assert.Equal("%33", _ui.percentText.text);
            Tap(_game.mainPlayerController.tradeButton);

            // Item2 no longer answers once thrown, while Item1 still does.
            Assert.False(EngineHost.Click("Item2"));
            Assert.True(EngineHost.Click("Item1"));
        }

        [Fact]
        public void ADenyLowersTheDealSilentlyAndTheOpponentAnswersOnItsOwnTime()
        {
            ThrowItem("Item1");
            Tap(_game.mainPlayerController.denyButton);
            // Deny sets the quality to -1.1 at once but reports nothing yet, and the turn passes
            // to the opponent.
            Assert.Equal(-1.1f, _game.DealQuality, 3);
            Assert.Empty(_deals);
            Assert.Equal(FidgetTradingTurnState.Opponent, _game.TurnState);

            EngineHost.Run(1.45f);
            Assert.Empty(_log);
            // By 1.45 s the opponent's answer has reported -0.5, but the round has not finished.
            Assert.Equal(-0.5f, _deals[0]);
            EngineHost.Run(2.5f);

            Assert.Equal(new[] { "finished" }, _log);
            // A deal closed by deny is written as type 3.
            Assert.Equal(3, Articy.LastTradeType);
        }

        [Fact]
        public void MoreKeepsTheDealNeutralAndShowsItsText()
        {
            ThrowItem("Item1");
            Tap(_game.mainPlayerController.moreButton);
            EngineHost.Run(1.5f);

            // The more text appears on the player's side, and the trade is written as type 2.
            Assert.True(_game.mainPlayerController.mfgtMoretext.gameObject.activeSelf);
            Assert.Equal(new[] { "finished" }, _log);
            Assert.Equal(2, Articy.LastTradeType);
        }

        [Fact]
        public void TheThresholdsAreTenthsAndTheTutorialLogsByPhase()
        {
            // Read as tenths, threshold 11 is 1.1, so the trade's 1.1 result no longer counts as
            // good and is written as type 2.
            Articy.DealGoodThreshold = 11;
            // In the tutorial at Phase8, the throw is logged as its own analytics event before the
            // trade.
            _game.FtueManager.IsInFtue = true;
            _game.mainPlayerController.TutorialMiniGamePhase = ETutorialMiniGamePhase.Phase8;

            ThrowItem("Item1");
            Tap(_game.mainPlayerController.tradeButton);
            EngineHost.Run(1.5f);

            Assert.Equal(2, Articy.LastTradeType);
            Assert.Equal(new[] { "FidgetTrading.Throw.Throw", "FidgetTrading.Trade.Trade" }, RunAnalytics.Instance.Events);
        }

        [Fact]
        public void TheHandThrowsThePlayersItemsAfterPressingTheButton()
        {
            ThrowItem("Item1");
            Tap(_game.mainPlayerController.tradeButton);
            EngineHost.Run(1.5f);

            // Every thrown item has nonzero velocity, and the first sits under the trade button's
            // container.
            Assert.All(_game.mainPlayerController.ThrowObjectList, item => Assert.NotEqual(Vector3.zero, item.GetComponent<Rigidbody>().velocity));
            Assert.Equal(_game.mainPlayerController.tradeButton.thrownObjectContainer, _game.mainPlayerController.ThrowObjectList[0].transform.parent);
        }

        [Fact]
        public void TheNextRoundDealsAfreshAndTheSameTradeWinsItAgain()
        {
            var controller = UnityEngine.Object.FindObjectOfType<MiniGameController>();
            // Item1 is followed across rounds through its transform.
            Transform item1 = _game.MainPlayerThrowObjects[0].transform;
            Vector3 start = item1.position;
            // Clears the vibration record so that its count equals the rounds won.
            MMVibrationManager.Played.Clear();
            for (int round = 1; round <= 2; round++)
            {
                // Each round starts with item1 back at its starting position and three items to
                // throw.
                Assert.Equal((start, 3), (item1.position, _game.MainPlayerThrowObjects.Count));
                ThrowItem("Item1");
                Tap(_game.mainPlayerController.tradeButton);
                EngineHost.Run(2f);
                Assert.Equal(round, _log.Count);
                // Each won round gives one vibration and the same 1.1 result.
                Assert.Equal((1.1f, round), (Articy.LastTradeResult, MMVibrationManager.Played.Count));
                Assert.NotEqual(start, item1.position);

                // Restarting in this order deals the items afresh.
                controller.ClearLevel();
                controller.CreateLevel(_game.ID);
                controller.StartLevel();
            }
        }
    }
}
