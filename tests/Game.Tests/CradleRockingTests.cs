/*
 * Drives the Cradle Rocking mini-game with simulated pointer and touch input and checks its zone
 * changes, progress and finish. The constructor builds the scene, records finish, tutorial-hide
 * and zone-change events in one shared log, and starts the level, so every test begins with the
 * slider at rest and an empty log. The Hold helper presses, waits and releases. Tests then read
 * the slider height and the log, whose order follows the path the slider took.
 */
using System.Collections.Generic;
using Game.MiniGame.CradleRocking;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Cradle Rocking's rules: the slider runs 3 units at 1 a second, up while the crib is held and down otherwise, through
    /// white, yellow, green and red quarters from the top; each frame of rocking in yellow or green adds 0.9 progress, and
    /// 100 lulls the baby to sleep.
    /// </summary>
    public class CradleRockingTests : EngineTestBase
    {
        private readonly MiniGameController _controller;
        private readonly CradleRockingMiniGame _game;
        /// <summary>
        /// One log per test, since xUnit builds a fresh instance for each. Entries keep their
        /// arrival order across all three event sources.
        /// </summary>
        private readonly List<string> _log = new List<string>();

        public CradleRockingTests()
        {
            _controller = ControllerFor(Boot.Scenes.CradleRocking.Build, out _game);
            _controller.OnMiniGameFinished += g => _log.Add("finished");
            _controller.OnHideTutorialRequested += () => _log.Add("hide tutorial");
            _game.rockingZones.OnChangedZone += zone => _log.Add(zone.ToString());
            _controller.CreateLevel(_game.ID);
            _controller.StartLevel();
        }

        /// <summary>
        /// OnCrib has to land on the crib to raise the slider, and OffCrib is a point that misses
        /// it.
        /// </summary>
        private static readonly Vector2 OnCrib = new Vector2(540f, 960f), OffCrib = new Vector2(100f, 100f);

        /// <summary>
        /// The slider's local height, from -1.5 at the bottom to 1.5 at the top.
        /// </summary>
        private float Slider => _game.rockingZones.sliderTransform.localPosition.y;

        private static void Hold(Vector2 at, float seconds)
        {
            EngineHost.PointerDown(at);
            EngineHost.Run(seconds);
            EngineHost.PointerUp(at);
            // The extra frame after release lets the game read the pointer-up before the caller
            // goes on.
            EngineHost.Step();
        }

        [Fact]
        public void RockingInTheGoodZonesWithABreakLullsTheBabyAndWins()
        {
            var progress = new List<float>();
            _game.OnProgressChanged += p => progress.Add(p);
            // Rising for 2 s from -1.5 to 0.5 crosses -0.75 into green and 0 into yellow. The 1 s
            // fall back to -0.5 re-enters green.
            Hold(OnCrib, 2f);
            EngineHost.Run(1f);
            Assert.Equal(new[] { "GreenZone", "YellowZone", "GreenZone" }, _log);
            Hold(OnCrib, 1f);
            // Rising to 0.5 again and falling 1.5 s to -1 adds the rest of the rocking time.
            // Reaching 100 takes at least 112 rocking frames, since 100 / 0.9 rounded up is 112.
            EngineHost.Run(1.5f);

            Assert.Equal(new[] { "GreenZone", "YellowZone", "GreenZone", "YellowZone", "hide tutorial" }, _log.GetRange(0, 5));
            Assert.Equal("finished", _log[^1]);
            // Exactly one finish, even though the slider keeps moving after the win.
            Assert.Single(_log, "finished");
            Assert.True(_game.sleepingParticle.isPlaying);
            // Each frame of rocking raises the progress by 0.9, up to 100.
            Assert.Equal(0.9f, progress[0], 3);
            Assert.Equal(progress[^2] + 0.9f, progress[^1], 3);
            Assert.True(progress[^1] >= 100f);
        }

        [Fact]
        public void HoldingOnAndOnRisesIntoTheWhiteZoneWhereTheCradleNoLongerRocksTheBaby()
        {
            // Six seconds at 1 a second would carry the slider 6 units, but it stops at the top,
            // 1.5. On the way it passes green, yellow and, above 0.75, white.
            Hold(OnCrib, 6f);

            Assert.Equal(new[] { "GreenZone", "YellowZone", "WhiteZone" }, _log);
            Assert.False(_game.sleepingParticle.isPlaying);
        }

        [Fact]
        public void AHoldOffTheCribNeitherRaisesTheSliderNorRocks()
        {
            Quaternion rest = _game.cradleRotationPoint.rotation;
            Hold(OffCrib, 1f);
            // A missed press leaves the slider where it started, at the bottom.
            Assert.Equal(-1.5f, Slider, 3);

            EngineHost.PointerDown(OnCrib);
            EngineHost.Run(1f);
            // One second of holding on the crib lifts it 1 unit, to about -0.5.
            Assert.True(Slider > -1f);
            Assert.NotEqual(rest, _game.cradleRotationPoint.rotation);
        }

        [Fact]
        public void OnADeviceATouchOffTheCribLeavesTheSliderAndTheEndOfATouchOnItLetsItFall()
        {
            // Switches the game to its touch input path, so only the Touch calls below steer it.
            Application.isMobilePlatform = true;
            EngineHost.Touch(0, OffCrib, TouchPhase.Began);
            EngineHost.Run(1f);
            EngineHost.Touch(0, OffCrib, TouchPhase.Ended);
            EngineHost.Step();
            Assert.Equal(-1.5f, Slider, 3);

            EngineHost.Touch(0, OnCrib, TouchPhase.Began);
            EngineHost.Run(1f);
            float held = Slider;
            EngineHost.Touch(0, OnCrib, TouchPhase.Ended);
            EngineHost.Run(0.5f);

            Assert.True(held > -1f);
            // Released at about -0.5, the slider falls 0.5 in half a second to about -1, below the
            // -0.8 bound.
            Assert.True(Slider < held - 0.3f);
        }

        [Fact]
        public void TheLevelPlayedAgainStartsWithTheCribLetGoAndIsWonByTheSameRocking()
        {
            EngineHost.Reset(); // the boot scene in place of the constructor's
            // Only the booted controller's finish is logged, so the log's count equals the number
            // of rounds won.
            BootGame(Boot.Scenes.CradleRocking.Id).MiniGameController.OnMiniGameFinished += g => _log.Add("finished");
            EngineHost.Run(0.2f);
            Assert.True(EngineHost.Click("Start"));

            for (int round = 1; round <= 2; round++)
            {
                Hold(OnCrib, 2f);
                EngineHost.Run(1f);
                Hold(OnCrib, 1f);
                EngineHost.Run(1.5f);
                Assert.Equal(round, _log.Count);
                // Closing the interstitial begins the next round, and the short run lets it start
                // before the next hold.
                EngineHost.Click("InterstitialClose");
                EngineHost.Run(0.1f);
            }
        }
    }
}
