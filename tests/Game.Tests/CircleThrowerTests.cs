/*
 * Plays Circle Thrower with Space-key throws, creating a main camera before the scene is built.
 * The log gathers "throw used/all" from the game, hit or miss from the static
 * Circle.OnThrowingEnd, and finished from the controller. ThrowWhenAimed waits for the path's end
 * point to swing within 0.15 of x = 0, while a fixed wait of π/2 seconds leaves the aim pointing
 * away and gives a miss. One test boots the full game to check that a replay lays out fresh
 * circles in the same place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.MiniGame.CircleThrower;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Circle Thrower's rules: the aim swings 40 degrees each way on a sine of the seconds it has moved, so it points at
    /// the target at 0, π, 2π… s and furthest away at π/2, 3π/2… s; three hits of five throws win.
    /// </summary>
    public class CircleThrowerTests : EngineTestBase, IDisposable
    {
        private readonly MiniGameController _controller;
        private CircleThrowerMiniGame _game;
        private readonly List<string> _log = new List<string>();

        public CircleThrowerTests()
        {
            // Created first so that Camera.main already exists when the scene is built.
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            _controller = ControllerFor(Boot.Scenes.CircleThrower.Build, out _game);
            _controller.OnMiniGameFinished += g => _log.Add("finished");
            _game.OnThrow += (used, all) => _log.Add($"throw {used}/{all}");
            // A static event outlives this instance, so the handler is removed in Dispose.
            // Otherwise later tests would log into this instance's list.
            Circle.OnThrowingEnd += OnThrowingEnd;
            _controller.CreateLevel(_game.ID);
            _controller.StartLevel();
        }

        private void OnThrowingEnd(bool hit) => _log.Add(hit ? "hit" : "miss");

        private static void Throw()
        {
            // Key down for one frame, then key up.
            EngineHost.Key(KeyCode.Space, true);
            EngineHost.Step();
            EngineHost.Key(KeyCode.Space, false);
        }

        /// <summary>Lets the last throw land, then throws once the aim points at the target again.</summary>
        private void ThrowWhenAimed()
        {
            EngineHost.Run(1.5f);
            // Counts an |x| of 0.15 or less as aimed, and gives up after 600 frames.
            for (int frame = 0; frame < 600 && Mathf.Abs(_game.PathController.EndPoint.position.x) > 0.15f; frame++) EngineHost.Step();
            Throw();
        }

        void IDisposable.Dispose()
        {
            Circle.OnThrowingEnd -= OnThrowingEnd;
            Dispose();
        }

        [Fact]
        public void ThreeThrowsAtTheTargetHitAndWinTheRoundOnce()
        {
            // Three hits win. The fourth throw after the finish logs nothing, so throws after the
            // win are ignored.
            for (int i = 0; i < 3; i++) ThrowWhenAimed();
            EngineHost.Run(2f);
            ThrowWhenAimed();
            EngineHost.Run(2f);

            Assert.Equal(new[] { "throw 1/5", "hit", "throw 2/5", "hit", "throw 3/5", "hit", "finished" }, _log);
        }

        [Fact]
        public void AThrowWhileTheAimIsAwayMissesAtThePathsEndAndTheNextCanStillHit()
        {
            // At π/2 seconds in, the aim is at its furthest from the target, so this throw misses.
            EngineHost.Run(Mathf.PI / 2f);
            Throw();
            Circle missed = _game.circleController.CurrentCircle;
            EngineHost.Run(1.5f);

            Assert.Equal(new[] { "throw 1/5", "miss" }, _log);
            // The missed circle stays under circleController, and the next throw uses a different
            // circle, which hits.
            Assert.Equal(_game.circleController.transform, missed.transform.parent);

            ThrowWhenAimed();
            EngineHost.Run(1.5f);
            Assert.Equal(new[] { "throw 1/5", "miss", "throw 2/5", "hit" }, _log);
            Assert.NotEqual(missed, _game.circleController.CurrentCircle);
        }

        [Fact]
        public void TheLevelPlayedAgainStacksFreshCirclesWhereTheFirstRoundDidAndIsWonByTheSameThrows()
        {
            EngineHost.Reset(); // the boot scene in place of the constructor's
            _game = BootGame(Boot.Scenes.CircleThrower.Id).MiniGameController.miniGames.OfType<CircleThrowerMiniGame>().Single();
            _game.OnMiniGameFinished += g => _log.Add("finished");
            EngineHost.Run(0.2f);
            Assert.True(EngineHost.Click("Start"));
            EngineHost.Step();
            // Records the first circle's position to compare it with the second round.
            Vector3 firstCircle = _game.circleController.CurrentCircle.transform.position;

            for (int round = 1; round <= 2; round++)
            {
                Assert.Equal(firstCircle, _game.circleController.CurrentCircle.transform.position);
                // Five circles exist at the start of each round, so the replay brings a new set
                // rather than leftovers.
                Assert.Equal(5, UnityEngine.Object.FindObjectsOfType<Circle>().Length);
                for (int i = 0; i < 3; i++) ThrowWhenAimed();
                EngineHost.Run(2f);
                Assert.Equal(round, _log.Count(e => e == "finished"));
                EngineHost.Click("InterstitialClose");
                EngineHost.Run(0.1f);
            }
        }
    }
}
