/*
 * Plays Food Bender through the input axes and the pointer position, then checks the win, the
 * loss, the spoon's state afterwards and the order of spawn points. The constructor records
 * finished and failed events into _log and calls Play. Play clears, recreates and starts the
 * level, and tests call it again to begin another round on the same controller. A second class
 * boots the whole game, loses once on purpose, retries, and then wins two rounds. It checks that
 * the spoon is restored to full each time.
 */
using System.Collections.Generic;
using System.Linq;
using Game.MiniGame.FoodBender;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Food Bender's rules: the axes move the spoon and the pointer aims it; the mouth wins, an obstacle loses.</summary>
    public class FoodBenderTests : EngineTestBase
    {
        private readonly MiniGameController _controller;
        private readonly FoodBenderMiniGame _game;
        /// <summary>
        /// Holds finished and failed entries in arrival order; tests compare the whole list, so an
        /// extra or repeated event fails them.
        /// </summary>
        private readonly List<string> _log = new List<string>();

        public FoodBenderTests()
        {
            _controller = ControllerFor(Boot.Scenes.FoodBender.Build, out _game);
            _controller.OnMiniGameFinished += g => _log.Add("finished");
            _controller.OnMiniGameFailed += g => _log.Add("failed");
            // Play runs here as well, so each test starts with a live level.
            Play();
        }

        private void Play()
        {
            // Clearing first means a repeated Play starts from an empty level; the spawn point
            // still advances between rounds, as the rotation test shows.
            _controller.ClearLevel();
            _controller.CreateLevel(_game.ID);
            _controller.StartLevel();
        }

        [Fact]
        public void SteeringTheSpoonIntoTheMouthWins()
        {
            // The pointer position sets the spoon's aim; from this point the test expects a yaw of
            // 60 degrees.
            EngineHost.PointerMove(new Vector2(1080f, 960f));
            EngineHost.SetAxis("Vertical", 1f);
            EngineHost.Run(1f);
            EngineHost.SetAxis("Vertical", 0f);

            // The trailing 2 is the number of decimal places compared.
            Assert.Equal(60f, _game.Spoon.transform.eulerAngles.y, 2);
            Assert.Empty(_log);
            // Reaching the mouth takes more running; once won, the spoon's visual has been scaled
            // to zero.
            EngineHost.Run(1.5f);
            Assert.Equal(new[] { "finished" }, _log);
            Assert.Equal(Vector3.zero, _game.Spoon.Visual.localScale);
        }

        [Fact]
        public void AnObstacleLosesAndStopsTheSpoon()
        {
            // Forward with full left steering runs into an obstacle within 0.5 s.
            EngineHost.SetAxis("Vertical", 1f);
            EngineHost.SetAxis("Horizontal", -1f);
            EngineHost.Run(0.5f);
            Assert.Equal(new[] { "failed" }, _log);

            // After the loss, steering the other way for 2 s moves the spoon not at all, and no
            // second failure is reported.
            Vector3 stopped = _game.Spoon.transform.position;
            EngineHost.SetAxis("Horizontal", 1f);
            EngineHost.Run(2f);
            Assert.Equal(stopped, _game.Spoon.transform.position);
            Assert.Equal(new[] { "failed" }, _log);
            // The hit particle is left active on the stopped spoon.
            Assert.True(_game.Spoon.HitParticle.gameObject.activeSelf);
        }

        [Fact]
        public void EachFoodEatenStartsTheNextFromTheNextSpawnPointAndTheLastWrapsToTheFirst()
        {
            // The spoon starts on spawn point 0, and each win moves the next round on by one
            // point.
            Vector3 first = _game.SpawnPoints.GetChild(0).position, second = _game.SpawnPoints.GetChild(1).position;
            Assert.Equal(first, _game.Spoon.transform.position);

            EngineHost.SetAxis("Vertical", 1f);
            // The Vertical axis stays held across both Play calls, so each round reaches the mouth
            // within 2.5 s without any steering.
            EngineHost.Run(2.5f);
            Play();
            Assert.Equal(second, _game.Spoon.transform.position);

            EngineHost.Run(2.5f);
            Play();
            // After two wins the spoon is back at child 0, so the spawn cycle wraps here after two
            // points.
            Assert.Equal(first, _game.Spoon.transform.position);
            Assert.Equal(new[] { "finished", "finished" }, _log);
        }
    }

    /// <summary>Food Bender from the boot scene: a retried round and the next one start with the whole spoon.</summary>
    public class FoodBenderFromTheStartTests : EngineTestBase
    {
        [Fact]
        public void ARetriedRoundAndTheNextOneStartWithTheWholeSpoonAndAreWonTheSameWay()
        {
            GameManager gameManager = BootGame(Boot.Scenes.FoodBender.Id);
            Spoon spoon = gameManager.MiniGameController.miniGames.OfType<FoodBenderMiniGame>().Single().Spoon;
            int finished = 0;
            gameManager.MiniGameController.OnMiniGameFinished += g => finished++;
            EngineHost.Run(0.2f);
            EngineHost.Click("Start");
            EngineHost.SetAxis("Vertical", 1f);
            // Steering left into an obstacle loses the first round so that the Retry button
            // appears; Click reports whether that button was found and pressed.
            EngineHost.SetAxis("Horizontal", -1f);
            EngineHost.Run(1f);
            EngineHost.SetAxis("Horizontal", 0f);
            Assert.True(EngineHost.Click("Retry"));

            for (int round = 1; round <= 2; round++)
            {
                // Every round, whether retried or next, must begin at full scale, with the trail
                // shown and the hit particle hidden.
                Assert.Equal(Vector3.one, spoon.Visual.localScale);
                Assert.True(spoon.TrailObject.activeSelf && !spoon.HitParticle.gameObject.activeSelf);
                EngineHost.PointerMove(new Vector2(1080f, 960f));
                EngineHost.Run(2.5f);
                Assert.Equal(round, finished);
                EngineHost.Click("InterstitialClose");
                // One frame after closing the interstitial lets the next round start before the
                // loop checks the spoon again.
                EngineHost.Step();
            }
        }
    }
}
