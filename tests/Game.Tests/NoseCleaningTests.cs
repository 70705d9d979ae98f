/*
 * Plays Nose Cleaning through EngineHost's pointer and clock. Each press on the syringe starts a
 * timed step and raises OnProgressChanged, and the win reaches the controller only after a further
 * delay. A press that comes while a step is still running is a loss. Restarting the level with
 * ClearLevel, CreateLevel and StartLevel resets the step count. The second class boots the whole
 * game and plays two rounds, checking that the camera and slimes start each round from the same
 * place.
 */
using System.Collections.Generic;
using System.Linq;
using Game.MiniGame.NoseCleaning;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Nose Cleaning's rules: each press of the syringe clears one of three steps; the last one wins, a press too soon loses.</summary>
    public class NoseCleaningTests : EngineTestBase
    {
        private readonly NoseCleaningMiniGame _game;
        private readonly MiniGameController _controller;
        private readonly List<string> _log = new List<string>();

        public NoseCleaningTests()
        {
            // ControllerFor builds the scene and returns both its controller and the game inside
            // it; the level is created and started here, so every test begins mid-game.
            _controller = ControllerFor(Boot.Scenes.NoseCleaning.Build, out _game);
            _controller.OnMiniGameFinished += g => _log.Add("finished");
            _controller.OnMiniGameFailed += g => _log.Add("failed");
            _controller.OnGamePointsChanged += (change, animate) => _log.Add("points " + change);
            // The handler keeps only the latest progress value; until the first event arrives, the
            // field holds 0.
            _game.OnProgressChanged += p => _progress = p;
            _controller.CreateLevel(_game.ID);
            _controller.StartLevel();
        }

        private float _progress;

        /// <summary>A tap on the syringe, in the middle of the screen, then some time.</summary>
        private static void Press(float wait = 0.6f)
        {
            EngineHost.PointerDown(new Vector2(540f, 960f));
            // One engine step between down and up, so the game sees the press in a frame of its
            // own.
            EngineHost.Step();
            EngineHost.PointerUp(new Vector2(540f, 960f));
            EngineHost.Run(wait);
        }

        [Fact]
        public void ThreePressesFillTheSyringeAndWinOnceTheCameraIsBack()
        {
            Press();
            // After one press of three, progress is 1/3, compared to three decimal places.
            Assert.Equal(1f / 3f, _progress, 3);
            Press();
            Press(0.5f);
            Press(2f);

            // Completed is already set and the plunger is back at 0, yet the log is still empty:
            // the finish event comes only after the extra 1.5 s below, while the camera returns.
            Assert.Equal(1f, _progress, 3);
            Assert.True(_game.Completed);
            Assert.Equal(0f, _game.Syringe.Plunger.localPosition.y, 3);
            Assert.Empty(_log);
            EngineHost.Run(1.5f);
            Assert.Equal(new[] { "finished" }, _log);
        }

        [Fact]
        public void APressWhileTheStepRunsLosesAndARetryStartsFromThreeSteps()
        {
            // A 0.1 s wait is shorter than a step, so the next press lands while the first step is
            // still running.
            Press(0.1f);
            Press(1f);

            Assert.Equal(new[] { "failed" }, _log);
            // StepCount reads 2 both here and after one press on the retry, which can only hold if
            // the restart puts the count back to three.
            Assert.Equal(1, _game.FailCount);
            Assert.Equal(2, _game.StepCount);

            // Restarting the same level takes all three calls, in this order.
            _controller.ClearLevel();
            _controller.CreateLevel(_game.ID);
            _controller.StartLevel();
            Press();
            Assert.Equal(2, _game.StepCount);
        }

        [Fact]
        public void PointsGoThroughTheController()
        {
            // GainPoints and LosePoints are called on the game; the controller relays them as +3
            // and -2 through OnGamePointsChanged.
            _game.GainPoints(3);
            _game.LosePoints(2);

            Assert.Equal(new[] { "points 3", "points -2" }, _log);
        }
    }

    /// <summary>Nose Cleaning from the boot scene, played two rounds in a row.</summary>
    public class NoseCleaningFromTheStartTests : EngineTestBase
    {
        [Fact]
        public void TheNextRoundStartsWithTheCameraAndSlimesWhereTheyWereAndIsWonTheSameWay()
        {
            // BootGame starts from the boot scene with Nose Cleaning as the level, so the
            // controller and the scene come from the full setup.
            GameManager gameManager = BootGame(Boot.Scenes.NoseCleaning.Id);
            var game = gameManager.MiniGameController.miniGames.OfType<NoseCleaningMiniGame>().Single();
            int finished = 0;
            gameManager.MiniGameController.OnMiniGameFinished += g => finished++;
            EngineHost.Run(0.2f);
            // A very long interstitial cooldown keeps an ad from opening between the two rounds
            // and catching the presses.
            Lanbenex.MarketingSDK.Core.MarketingSDK.Ads.SetInterstitialCooldown(1000f);
            EngineHost.Click("Start");
            EngineHost.Step();
            // Positions are recorded right after Start, before any press, and serve as the
            // reference for both rounds.
            Vector3 cameraStart = game.CameraTransform.localPosition, slimeStart = game.Syringe.Slimes[0].transform.localPosition;

            for (int round = 1; round <= 2; round++)
            {
                Assert.Equal(cameraStart, game.CameraTransform.localPosition);
                Assert.Equal(slimeStart, game.Syringe.Slimes[0].transform.localPosition);
                // Three presses per round; the last 4 s wait covers the final step, the camera's
                // return and the move to the next round.
                foreach (float wait in new[] { 0.6f, 0.6f, 4f })
                {
                    EngineHost.PointerDown(new Vector2(540f, 960f));
                    EngineHost.Step();
                    EngineHost.PointerUp(new Vector2(540f, 960f));
                    EngineHost.Run(wait);
                }
                // finished is counted across rounds, so after round n exactly n wins are expected.
                Assert.Equal(round, finished);
            }
        }
    }
}
