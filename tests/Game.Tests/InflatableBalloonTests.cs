/*
 * Exercises the example scene's InflatableBalloon directly, calling StartPump, Pump and FinishPump
 * as its pump button would. Its four static events are recorded into _log. Because the events are
 * static, the handlers are kept in fields and removed in Dispose; otherwise balloons in later
 * tests would write into this log. Pumps waits 0.6 s before each press, enough to clear the pump
 * cooldown, and 0.3 s after the last press so the inflation has settled before the amount is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BalloonAndPathDrawer;
using Game.MiniGame.BalloonInflating;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The balloon of the example scene, pressed as its pump button would: pumps add 20 to 25, above 100 it bursts.</summary>
    public class InflatableBalloonTests : EngineTestBase, IDisposable
    {
        private readonly InflatableBalloon _balloon;
        private readonly List<string> _log = new List<string>();
        /// <summary>
        /// Each delegate is kept in a field so that Dispose can remove exactly the delegate that
        /// was added.
        /// </summary>
        private readonly Action _pumpStart, _pump, _pumpFinish, _explode;

        public InflatableBalloonTests()
        {
            // The balloon is built under a fresh "Scene" root.
            _balloon = PartsScene.BuildBalloon(new GameObject("Scene").transform);
            // The assignment inside += stores the lambda and subscribes it in a single expression.
            InflatableBalloon.OnPumpStart += _pumpStart = () => _log.Add("start");
            InflatableBalloon.OnPump += _pump = () => _log.Add("pump");
            InflatableBalloon.OnPumpFinish += _pumpFinish = () => _log.Add("finish");
            InflatableBalloon.OnExplode += _explode = () => _log.Add("explode");
            // Runs one frame before any test presses.
            EngineHost.Step();
        }

        void IDisposable.Dispose()
        {
            InflatableBalloon.OnPumpStart -= _pumpStart;
            InflatableBalloon.OnPump -= _pump;
            InflatableBalloon.OnPumpFinish -= _pumpFinish;
            InflatableBalloon.OnExplode -= _explode;
            // Unsubscribing comes before base.Dispose so that no handler outlives the test.
            base.Dispose();
        }

        private void Pumps(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Waiting 0.6 s before each press keeps it outside the cooldown, so every press
                // counts.
                EngineHost.Run(0.6f);
                _balloon.Pump();
            }
            EngineHost.Run(0.3f);
        }

        [Fact]
        public void EachPumpInflatesItUntilItBursts()
        {
            _balloon.StartPump();
            var amounts = new List<float>();
            for (int i = 0; i < 4; i++)
            {
                Pumps(1);
                amounts.Add(_balloon.CurrentPumpAmount);
            }

            // StartPump raises start once, and each accepted Pump then raises start followed by
            // pump.
            Assert.Equal(new[] { "start", "start", "pump", "start", "pump", "start", "pump", "start", "pump" }, _log);
            // Each of the four pumps raises the amount, and after four it is still at most 100.
            Assert.True(amounts[0] > 0f && amounts[1] > amounts[0] && amounts[2] > amounts[1] && amounts[3] > amounts[2] && amounts[3] <= 100f);

            // Two more pumps take it past 100 and it explodes; once burst, further pumps raise no
            // events.
            Pumps(2);
            Assert.Contains("explode", _log);
            _log.Clear();
            Pumps(1);
            Assert.Empty(_log);
        }

        [Fact]
        public void PressesInTheCooldownAreIgnoredAndAFinishedPumpTakesNoMore()
        {
            _balloon.StartPump();
            // Pump and FinishPump called at once after StartPump fall inside the cooldown and are
            // ignored, so only start is logged.
            _balloon.Pump();
            _balloon.FinishPump();
            EngineHost.Run(0.6f);
            Assert.Equal(new[] { "start" }, _log);

            // Once the cooldown has passed, FinishPump raises finish, and the pump that follows is
            // ignored, leaving the amount at 0.
            _balloon.FinishPump();
            Pumps(1);

            Assert.Equal(new[] { "start", "finish" }, _log);
            Assert.Equal(0f, _balloon.CurrentPumpAmount);
        }

        [Fact]
        public void LettingTheAirOutRunsTheAmountDownAndThePumpingStartsAfresh()
        {
            _balloon.StartPump();
            Pumps(4);
            float inflated = _balloon.CurrentPumpAmount;

            // Over 66 frames after LoseAirInTime(1f), the amount never rises, is partway down at
            // frame 30 and reaches exactly 0 by the end.
            _balloon.LoseAirInTime(1f);
            var amounts = new List<float> { inflated };
            for (int frame = 0; frame < 66; frame++)
            {
                EngineHost.Step();
                amounts.Add(_balloon.CurrentPumpAmount);
            }

            // Zip pairs each later value (First) with the one before it (Second), so every pair
            // must be non-increasing.
            Assert.All(amounts.Skip(1).Zip(amounts), step => Assert.True(step.First <= step.Second));
            Assert.InRange(amounts[30], 1f, inflated - 1f);
            Assert.Equal(0f, amounts[^1]);

            // Four pumps from zero land between 80 and 100 without bursting, showing that the
            // pumping started afresh.
            Pumps(4);
            Assert.DoesNotContain("explode", _log);
            Assert.InRange(_balloon.CurrentPumpAmount, 80f, 100f);
        }
    }
}
