/*
 * Boots the game into the Baby Oiling scene, presses Start and moves the lotion hand with a held
 * pointer, then checks the outcome through a list that the controller's finished and failed events
 * fill. xUnit builds a new instance for each Fact, so the boot, the vibration reset, the event
 * hooks and the Start click run again before every test. Holds are always measured from one fixed
 * press point, so the drag offset alone decides where the hand ends up.
 */
using System.Collections.Generic;
using Boot;
using Lanbenex.MarketingSDK.Core;
using Minigame.BabyOiling;
using MoreMountains.NiceVibrations;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Baby Oiling from the boot scene: the held pointer moves the lotion hand; each frame leaves a splat, the baby's centre pours 150, and 198 of 220 wins.</summary>
    public class BabyOilingTests : EngineTestBase
    {
        /// <summary>
        /// Screen point where every hold begins. Each drag is an offset from it, so (-50, -50)
        /// moves the pointer down and to the left of this point.
        /// </summary>
        private static readonly Vector2 Press = new Vector2(540f, 960f);
        private readonly GameManager _gameManager;
        private readonly List<string> _log = new List<string>();

        public BabyOilingTests()
        {
            _gameManager = BootGame(Boot.Scenes.BabyOiling.Id);
            // Cleared after the boot so the HeavyImpact check only counts haptics played during
            // the test itself.
            MMVibrationManager.Played.Clear();
            EngineHost.Run(0.2f);
            _gameManager.MiniGameController.OnMiniGameFinished += g => _log.Add("finished");
            _gameManager.MiniGameController.OnMiniGameFailed += g => _log.Add("failed");
            Assert.True(EngineHost.Click("Start"));
            EngineHost.Step();
        }

        private static Transform Hand => Object.FindObjectOfType<HandTool>().transform;

        /// <summary>
        /// Steps one frame after the press so the press registers before the move. The pointer is
        /// never released here, so a caller that wants lifts between strokes must send PointerUp
        /// itself.
        /// </summary>
        private static void Hold(Vector2 drag, float seconds)
        {
            EngineHost.PointerDown(Press);
            EngineHost.Step();
            EngineHost.PointerMove(Press + drag);
            EngineHost.Run(seconds);
        }

        [Fact]
        public void HoldingTheHandOverTheBabyOilsHerAndWinsEachRound()
        {
            // A zero cooldown makes the interstitial show right after the first win, which the
            // InterstitialClose click further down needs.
            MarketingSDK.Ads.SetInterstitialCooldown(0f);
            Hold(new Vector2(-50f, -50f), 1f);
            Assert.Empty(_log);
            Assert.Contains(HapticTypes.HeavyImpact, MMVibrationManager.Played);

            // At one second of holding there is no result yet. The round ends within the next
            // second, and two more seconds show that it is reported only once.
            EngineHost.Run(1f);
            Assert.Equal(new[] { "finished" }, _log);
            EngineHost.Run(2f);
            Assert.Equal(new[] { "finished" }, _log);

            // The level comes round again after the interstitial, and the hand held on oils her afresh.
            Assert.True(EngineHost.Click("InterstitialClose"));
            EngineHost.Run(2f);
            Assert.Equal(new[] { "finished", "finished" }, _log);
        }

        [Fact]
        public void StrokesWithLiftsBetweenThemOilHerAndWin()
        {
            for (int i = 0; i < 3; i++)
            {
                Hold(new Vector2(-50f, -50f), 0.5f);
                EngineHost.PointerUp(Press);
                EngineHost.Step();
            }
            EngineHost.Run(1f);
            Assert.Equal(new[] { "finished" }, _log);
        }

        [Fact]
        public void AwayFromTheCentreOnlyTheSplatsOilHer()
        {
            // A 50-pixel drag to the right keeps the hand off the centre. Oiling then comes from
            // splats alone: there is no result at 4.2 s of holding, and a win by 4.4 s.
            Hold(new Vector2(50f, 0f), 3.2f);
            Assert.True(Hand.localPosition.x > 1f);
            EngineHost.Run(1f);
            Assert.Empty(_log);

            EngineHost.Run(0.2f);
            Assert.Equal(new[] { "finished" }, _log);
        }
    }
}
