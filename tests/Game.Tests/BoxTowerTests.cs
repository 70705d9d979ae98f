/*
 * Plays Box Tower from the boot scene. The constructor sets the interstitial cooldown to zero and
 * closes the interstitial shown at start, so every test begins with a box already hovering.
 * TapWhen polls the newest box's height above the tower top and taps once a predicate passes. A
 * tap at 2.35 or below drops the box onto the tower, while a tap at 2.45 or above trims it and
 * ends the tower. A finish is logged once per round, and a replayed round must start with the base
 * box still.
 */
using System.Collections.Generic;
using System.Linq;
using Boot;
using Game.MiniGame.BoxTower;
using Lanbenex.MarketingSDK.Core;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Box Tower's rules, played from the boot scene (its start asks the marketing SDK for an interstitial): a tap while the
    /// hovering box is low drops it onto the tower, a tap while it is high trims it and ends the tower, three boxes win.
    /// </summary>
    public class BoxTowerTests : EngineTestBase
    {
        private readonly BoxTowerMiniGame _game;
        private readonly List<string> _log = new List<string>();

        public BoxTowerTests()
        {
            GameManager gameManager = BootGame(Boot.Scenes.BoxTower.Id);
            _game = gameManager.MiniGameController.miniGames.OfType<BoxTowerMiniGame>().Single();
            gameManager.MiniGameController.OnMiniGameFinished += g => _log.Add("finished");

            EngineHost.Run(0.2f);
            MarketingSDK.Ads.SetInterstitialCooldown(0f);
            Assert.True(EngineHost.Click("Start"));
            EngineHost.Step();
            Assert.True(EngineHost.Click("InterstitialClose"));
        }

        /// <summary>
        /// The children of boxBase in hierarchy order: Last is the newest, hovering box, and the
        /// first three are the landed stack.
        /// </summary>
        private BoxPiece[] Pieces => _game.boxBase.GetComponentsInChildren<BoxPiece>();

        /// <summary>Waits until the newest box hovers at a height over the tower's top (boxes landed + 0.5) that passes, then taps.</summary>
        private void TapWhen(int landed, System.Func<float, bool> height)
        {
            // Height is measured against landed + 0.5, where a unit box resting on `landed` boxes
            // has its centre; box n rests at n + 0.5. After 600 frames it taps anyway, so a
            // predicate that never passes cannot hang the test.
            for (int frame = 0; frame < 600 && !height(Pieces.Last().transform.localPosition.y - (landed + 0.5f)); frame++)
                EngineHost.Step();
            EngineHost.PointerDown(new Vector2(540f, 960f));
            EngineHost.Step();
            EngineHost.PointerUp(new Vector2(540f, 960f));
        }

        [Fact]
        public void ThreeBoxesDroppedLowMakeTheTowerAndWin()
        {
            for (int landed = 0; landed < 3; landed++)
            {
                TapWhen(landed, h => h <= 2.35f);
                // The waits grow with the tower: 4.2, 8.2 and 12.2 s for 0, 1 and 2 boxes landed.
                EngineHost.Run(4f * (landed + 1) + 0.2f);
            }

            Assert.Equal(new[] { "finished" }, _log);
            // Unit boxes land centred at 0.5, 1.5 and 2.5.
            Assert.Equal(new[] { 0.5f, 1.5f, 2.5f }, Pieces.Take(3).Select(p => p.transform.localPosition.y));
            Assert.True(Object.FindObjectOfType<DoJobSuccessfull>().GetComponent<ParticleSystem>().isPlaying);
        }

        [Fact]
        public void ATapWhileTheBoxIsHighTrimsItAndEndsTheTower()
        {
            TapWhen(0, h => h <= 2.35f);
            EngineHost.Run(4.2f);
            // The second box is tapped high. It is trimmed to a y scale below 1, there is no
            // finish after 0.6 s, and the finish comes within one more second.
            TapWhen(1, h => h >= 2.45f);
            EngineHost.Run(0.6f);

            Assert.Empty(_log);
            Assert.Equal(2, Pieces.Length);
            Assert.True(Pieces[1].transform.localScale.y < 1f);
            EngineHost.Run(1f);
            Assert.Equal(new[] { "finished" }, _log);
        }

        [Fact]
        public void ATapWhileABoxDropsIsIgnoredAndTheNextComesOnceItHasLanded()
        {
            TapWhen(0, h => h <= 2.35f);
            EngineHost.Run(1f);
            // A tap one second into the drop, whatever the height, adds no box. The next box
            // appears only after the first has landed, untrimmed at 0.5.
            TapWhen(0, h => true);
            EngineHost.Run(1f);
            Assert.Single(Pieces);

            EngineHost.Run(2.5f);
            Assert.Equal(2, Pieces.Length);
            Assert.Equal(1f, Pieces[0].transform.localScale.y);
            Assert.Equal(0.5f, Pieces[0].transform.localPosition.y, 3);
        }

        [Fact]
        public void AfterATrimmedTowerTheNextRoundStartsWithTheBaseBoxStillAndPlaysTheSame()
        {
            for (int round = 1; round <= 2; round++)
            {
                // The loop's increment waits 0.1 s between checks, so the base box's x is checked
                // at 0 five times over half a second.
                for (int i = 0; i < 5; i++, EngineHost.Run(0.1f))
                    Assert.Equal(0f, _game.baseBox.transform.localPosition.x);
                TapWhen(0, h => h <= 2.35f);
                EngineHost.Run(4.2f);
                TapWhen(1, h => h >= 2.45f);
                EngineHost.Run(1.2f);
                Assert.Equal(round, _log.Count);
                // Each round needs two InterstitialClose clicks, one frame apart, before the next
                // round is playable.
                Assert.True(EngineHost.Click("InterstitialClose"));
                EngineHost.Step();
                Assert.True(EngineHost.Click("InterstitialClose"));
            }
        }
    }
}
