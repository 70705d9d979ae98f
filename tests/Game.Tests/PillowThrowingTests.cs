/*
 * Plays Pillow Throwing with one tap at a chosen time and checks which events the controller
 * relays. A throw at 2.7 s wins once the drop ends. A throw at 1 s costs a point and fails. With
 * no throw by 3.2 s the round fails, and later taps change nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Pillow Throwing's rules: one tap, judged against the baby's drop timeline (a 2 s drop, the check 1 s after the fall).</summary>
    public class PillowThrowingTests : EngineTestBase
    {
        private readonly MiniGameController _controller;
        private readonly List<string> _log = new List<string>();

        public PillowThrowingTests()
        {
            _controller = ControllerFor(Boot.Scenes.PillowThrowing.Build, out PillowThrowingMiniGame game);
            _controller.OnMiniGameFinished += g => _log.Add("finished");
            _controller.OnMiniGameFailed += g => _log.Add("failed");
            _controller.OnGamePointsChanged += (change, animate) => _log.Add("points " + change);
            _controller.CreateLevel(game.ID);
            _controller.StartLevel();
        }

        /// <summary>
        /// Time is run first and then the tap, so the argument is how long after the previous call
        /// the tap happens.
        /// </summary>
        private static void TapAt(float seconds)
        {
            EngineHost.Run(seconds);
            EngineHost.PointerDown(Vector2.zero);
            EngineHost.Step();
            EngineHost.PointerUp(Vector2.zero);
        }

        [Fact]
        public void AThrowThatCanCatchHerWinsWhenTheDropEnds()
        {
            TapAt(2.7f);
            EngineHost.Run(2.5f);
            // 2.5 s after the throw nothing has been reported yet; the win arrives within the
            // following second.
            Assert.Empty(_log);
            EngineHost.Run(1f);

            Assert.Equal(new[] { "finished" }, _log);
        }

        [Fact]
        public void AnEarlyThrowLosesAPointAndTheRoundEndsOnce()
        {
            TapAt(1f);
            // Six seconds covers the whole drop, and the expected log shows a single failure, not
            // one per check.
            EngineHost.Run(6f);

            Assert.Equal(new[] { "points -1", "failed" }, _log);
        }

        [Fact]
        public void NoThrowByTheCheckLosesAndALaterThrowCannotWin()
        {
            EngineHost.Run(3.2f);
            Assert.Equal(new[] { "points -1", "failed" }, _log);

            // A tap after the loss adds neither points nor a second result.
            TapAt(0.1f);
            EngineHost.Run(4f);
            Assert.Equal(new[] { "points -1", "failed" }, _log);
        }
    }
}
