/*
 * Runs Pound and Roll over whole hammer loops. At the end of each loop the baby pounds a ball only
 * if the ball is within both the game's poundDistance and its own thresholdDistance of the hammer.
 * A pounded ball falls, stays under ballBox and plays PoundSuccess; the third pound plays
 * PoundFinish and finishes the game. Other tests check that Pound drops a rising hammer at once,
 * and that RemoveBalls releases the balls to physics.
 */
using System.Collections.Generic;
using System.Linq;
using Game.MiniGame.PoundAndRoll;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Pound and Roll's rules: at the end of each 24.1 s hammer loop the baby pounds a ball near the hammer; three pounds win.</summary>
    public class PoundAndRollTests : EngineTestBase
    {
        private readonly PoundAndRollMiniGame _game;
        private readonly List<string> _log = new List<string>();

        public PoundAndRollTests()
        {
            var controller = ControllerFor(Boot.Scenes.PoundAndRoll.Build, out _game);
            controller.OnMiniGameFinished += g => _log.Add("finished");
            controller.CreateLevel(_game.ID);
            controller.StartLevel();
        }

        /// <summary>
        /// true includes inactive children, so balls are still counted after they change state.
        /// </summary>
        private Ball[] Balls => _game.ballBox.GetComponentsInChildren<Ball>(true);

        [Fact]
        public void EachHammerLoopPoundsABallAndTheThirdWins()
        {
            Assert.Equal(3, Balls.Length);
            // Before play, the scene is expected to hold 3 balls and 9 obstacles.
            Assert.Equal(9, _game.GetComponentsInChildren<Obstacle>().Length);

            // 25 s is just past the first 24.1 s loop, so exactly one pound has happened.
            EngineHost.Run(25f);
            Ball first = Balls.Single(b => b.IsFallen);
            Assert.Equal(_game.ballBox, first.transform.parent);
            // The clip last played tells an ordinary pound apart from the winning one checked
            // below.
            Assert.Equal("PoundSuccess", _game.soundManager.audioSource.clip.name);

            EngineHost.Run(24f);
            Assert.Equal(2, Balls.Count(b => b.IsFallen));
            Assert.Empty(_log);

            EngineHost.Run(24f);
            Assert.All(Balls, b => Assert.True(b.IsFallen));
            Assert.Equal("PoundFinish", _game.soundManager.audioSource.clip.name);
            Assert.Equal(new[] { "finished" }, _log);
        }

        [Fact]
        public void AHammerFarFromTheTubePoundsNothing()
        {
            // With poundDistance lowered to 1, the hammer is out of reach, so the first loop
            // pounds nothing.
            _game.poundDistance = 1f;
            EngineHost.Run(25f);

            Assert.DoesNotContain(Balls, b => b.IsFallen);
        }

        [Fact]
        public void ABallOutsideItsThresholdOfTheHammerIsNotPounded()
        {
            Ball[] balls = Balls;
            // Only the first ball keeps its threshold; 50 s covers two loops, yet the other two
            // are never pounded.
            foreach (Ball ball in balls.Skip(1))
                ball.thresholdDistance = 0.1f;
            EngineHost.Run(50f);

            Assert.Equal(new[] { true, false, false }, balls.Select(b => b.IsFallen));
        }

        [Fact]
        public void APoundBringsTheRisingHammerDownAtOnce()
        {
            Transform hammer = _game.baby.hammerBottomPoint;
            EngineHost.Run(20f);
            // 20 s into the first loop, the hammer has risen above 1.1.
            Assert.True(hammer.localPosition.y > 1.1f);

            _game.baby.Pound();
            EngineHost.Run(0.45f);

            // After Pound, the hammer is down to minHammerHeight within 0.45 s, however high it
            // was.
            Assert.Equal(_game.baby.minHammerHeight, hammer.localPosition.y, 2);
        }

        [Fact]
        public void RemovingTheBallsLaunchesTheOnesOnThePaths()
        {
            Ball[] balls = Balls;
            // RemoveBalls keeps the same ball objects under ballBox but makes them non-kinematic,
            // so physics moves them.
            _game.ballHolder.RemoveBalls();
            EngineHost.Step();

            Assert.Equal(balls, Balls);
            Assert.All(balls, b => Assert.False(b.GetComponent<Rigidbody>().isKinematic));
        }
    }
}
