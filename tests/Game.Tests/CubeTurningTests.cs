/*
 * Checks Cube Turning by tapping cubes at their screen positions and comparing each cube's side
 * with the side the target picture shows. The constructor builds and starts the level and logs
 * each finish. Target reads the target side from which entry of targetPictureMaterials the picture
 * mesh wears, and TurnsToTarget counts the quarter turns needed. Together they let the tests drive
 * any layout without knowing it in advance.
 */
using System;
using System.Collections.Generic;
using Game.MiniGame.CubeTurning;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Cube Turning's rules: a tap on a cube turns it a quarter; every cube showing the target picture's side wins.</summary>
    public class CubeTurningTests : EngineTestBase
    {
        private readonly CubeTurningMiniGame _game;
        private readonly List<string> _log = new List<string>();

        public CubeTurningTests()
        {
            var controller = ControllerFor(Boot.Scenes.CubeTurning.Build, out _game);
            controller.OnMiniGameFinished += g => _log.Add("finished");
            controller.CreateLevel(_game.ID);
            controller.StartLevel();
        }

        /// <summary>The side the target picture shows, as the player reads it.</summary>
        private TurningCube.Side Target => (TurningCube.Side)Array.IndexOf(_game.targetPictureMaterials, _game.targetPictureMesh.sharedMaterial);

        /// <summary>
        /// Counts quarter turns forward from the cube's side to the target, with +4 keeping the
        /// difference positive. For example, side 3 to target 1 gives (1 - 3 + 4) % 4 = 2.
        /// </summary>
        private static int TurnsToTarget(TurningCube cube, TurningCube.Side target) => ((int)target - (int)cube.side + 4) % 4;

        /// <summary>
        /// The default 0.3 s wait lets a turn end before the next tap, and the test with a 0.05 s
        /// wait shows that a shorter one does not.
        /// </summary>
        private void Tap(TurningCube cube, float wait = 0.3f)
        {
            Vector2 screen = Camera.main.WorldToScreenPoint(cube.transform.position);
            EngineHost.PointerDown(screen);
            EngineHost.Step();
            EngineHost.PointerUp(screen);
            EngineHost.Run(wait);
        }

        [Fact]
        public void TurningEveryCubeToTheTargetSideWinsOnce()
        {
            TurningCube.Side target = Target;
            foreach (TurningCube cube in _game.cubes)
                for (int n = TurnsToTarget(cube, target); n > 0; n--)
                    Tap(cube);
            // This tap comes after every cube already matches, and the finish must still be logged
            // only once.
            Tap(_game.cubes[0]);
            EngineHost.Run(1.5f);

            Assert.All(_game.cubes, c => Assert.Equal(target, c.side));
            Assert.Equal(new[] { "finished" }, _log);
        }

        [Fact]
        public void OneCubeOffTheTargetKeepsTheRoundGoing()
        {
            TurningCube.Side target = Target;
            TurningCube last = _game.cubes[^1];
            // One turn short of the target, so it never shows the target on the way.
            for (int n = (TurnsToTarget(last, target) + 3) % 4; n > 0; n--)
                Tap(last);
            foreach (TurningCube cube in _game.cubes[..^1])
                for (int n = TurnsToTarget(cube, target); n > 0; n--)
                    Tap(cube);
            // Long enough for a finish to show up if the round had ended.
            EngineHost.Run(2f);

            Assert.Empty(_log);
            Assert.NotEqual(target, last.side);
        }

        [Fact]
        public void ATapWhileTheCubeTurnsIsIgnoredAndFourTurnsComeRound()
        {
            TurningCube cube = _game.cubes[0];
            TurningCube.Side start = cube.side;

            Tap(cube, 0.05f);
            // Sent while the first turn is still running, so it must not count: the side moves one
            // step only.
            Tap(cube);
            Assert.Equal((TurningCube.Side)(((int)start + 1) % 4), cube.side);

            // Three more turns make four in all, back to the starting side.
            for (int i = 0; i < 3; i++) Tap(cube);
            Assert.Equal(start, cube.side);
        }

        [Fact]
        public void OnADeviceAFingerHeldOnACubeTurnsItOnce()
        {
            Application.isMobilePlatform = true;
            TurningCube cube = _game.cubes[0];
            TurningCube.Side start = cube.side;
            // ClickCount counts the turns the cube has taken, so a held finger must add exactly
            // one.
            int turns = cube.ClickCount;
            Vector2 screen = Camera.main.WorldToScreenPoint(cube.transform.position);

            EngineHost.Touch(0, screen, TouchPhase.Began);
            EngineHost.Run(1f);
            EngineHost.Touch(0, screen, TouchPhase.Ended);
            EngineHost.Run(0.3f);

            Assert.Equal(turns + 1, cube.ClickCount);
            Assert.Equal((TurningCube.Side)(((int)start + 1) % 4), cube.side);
        }
    }
}
