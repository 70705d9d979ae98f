using System.Collections.Generic;
using System.Linq;
using Game.MiniGame.BuildAnimal;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Build Animal's rules: three rings of three parts, 120 degrees apart; a hold turns the current ring 120 degrees a second.</summary>
    public class BuildAnimalTests : EngineTestBase
    {
        private readonly MiniGameController _controller;
        private readonly BuildAnimalMiniGame _game;
        private readonly List<string> _log = new List<string>();
        private readonly List<int> _counts = new List<int>();

        public BuildAnimalTests()
        {
            _controller = ControllerFor(Boot.Scenes.BuildAnimal.Build, out _game);
            _controller.OnMiniGameFinished += g => _log.Add("finished");
            _game.UpdateCorrectCount += _counts.Add;
            _controller.CreateLevel(_game.ID);
            _controller.StartLevel();
        }

        private Transform[] Rings => new[] { _game.HeadContainer, _game.BodyContainer, _game.LegContainer };

        /// <summary>The ring's part that is the target animal's, found by its model's name.</summary>
        private Transform TargetPart(int ring) =>
            Rings[ring].Cast<Transform>().Single(p => p.GetChild(0).name == _game.TargetContainer.GetChild(ring).GetChild(0).name);

        /// <summary>Slots the ring must turn to bring the target's part to the front (y 0).</summary>
        private int SlotsToFront(int ring) => Mathf.RoundToInt(Mathf.Repeat(360f - TargetPart(ring).eulerAngles.y, 360f) / 120f) % 3;

        private static void Hold(float seconds)
        {
            EngineHost.PointerDown(new Vector2(540f, 960f));
            EngineHost.Step();
            EngineHost.Run(seconds);
            EngineHost.PointerUp(new Vector2(540f, 960f));
            EngineHost.Step();
        }

        [Fact]
        public void TurningEachRingToTheTargetsPartBuildsTheAnimalAndWins()
        {
            for (int ring = 0; ring < 3; ring++)
            {
                Assert.Empty(_log);
                Hold(SlotsToFront(ring));
            }
            EngineHost.Run(1.5f);

            Assert.Equal(new[] { "finished" }, _log);
            Assert.Equal(3, _counts.Last());
            Assert.All(Enumerable.Range(0, 3), ring => Assert.Equal(0f, Mathf.DeltaAngle(0f, TargetPart(ring).eulerAngles.y), 2));
        }

        [Fact]
        public void TheRingsStartTiltedWithNoPartInItsOwnSlot()
        {
            float[] tilts = { 0f, 20f, 5f };
            for (int ring = 0; ring < 3; ring++)
                for (int i = 0; i < 3; i++)
                {
                    Vector3 euler = Rings[ring].GetChild(i).eulerAngles;
                    Assert.Equal(tilts[ring], euler.x, 2);
                    Assert.NotEqual(i * 120f, Mathf.Repeat(Mathf.Round(euler.y), 360f));
                }
        }

        [Fact]
        public void OnlyTheCurrentRingTurnsAndReleaseStopsItOnTheNearestSlot()
        {
            float[] before = Rings.Select(r => r.GetChild(0).eulerAngles.y).ToArray();
            Hold(0.4f); // about 50 degrees: back to the slot it left
            Hold(0.6f); // about 74 degrees: on to the next slot

            Assert.Equal(before[0], Rings[0].GetChild(0).eulerAngles.y, 2);
            Assert.Equal(Mathf.Repeat(before[1] + 120f, 360f), Rings[1].GetChild(0).eulerAngles.y, 2);
            Assert.Equal(before[2], Rings[2].GetChild(0).eulerAngles.y, 2);
        }

        [Fact]
        public void AWrongPartOnOneRingKeepsTheAnimalUnbuiltAndANewRoundStartsAfresh()
        {
            // The head ring, turned first, ends on a wrong part, so the animal can't be built whatever the others show.
            Hold(SlotsToFront(0) == 0 ? 1f : 0f);
            Hold(SlotsToFront(1));
            Hold(SlotsToFront(2));
            EngineHost.Run(2f);

            Assert.Empty(_log);
            Assert.Equal(2, _counts.Last());

            _controller.ClearLevel();
            _controller.CreateLevel(_game.ID);
            _controller.StartLevel();
            EngineHost.Step();
            Assert.Equal(3, _game.TargetContainer.childCount);
            Assert.All(Rings, r => Assert.Equal(3, r.childCount));
        }
    }
}
