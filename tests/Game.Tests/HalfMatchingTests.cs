/*
 * Drives a Half Matching level through a MiniGameController with simulated pointer input and
 * checks what happens when halves are put on the merge place. The constructor starts the level and
 * then lays the active halves out by Id, so that halves 0 and 1 and halves 2 and 3 form the two
 * pairs the tests rely on. Point changes and the finish event go into one shared log, in order,
 * and each test compares that log against an exact sequence. Drag is the one gesture: press, move,
 * release, then half a second to settle.
 */
using System.Collections.Generic;
using System.Linq;
using Game.MiniGame.HalfMatching;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Half Matching's rules: a half dragged onto the merge place waits there for its other half; each half put scores 10, and every pair matched wins.</summary>
    public class HalfMatchingTests : EngineTestBase
    {
        private readonly MiniGameController _controller;
        private readonly HalfMatchingMiniGame _game;
        /// <summary>
        /// Entries are "points N" for each score change and "finished" for the win, in the order
        /// the controller raised them.
        /// </summary>
        private readonly List<string> _log = new List<string>();

        public HalfMatchingTests()
        {
            _controller = ControllerFor(Boot.Scenes.HalfMatching.Build, out _game);
            _controller.OnMiniGameFinished += g => _log.Add("finished");
            _controller.OnGamePointsChanged += (change, animate) => _log.Add("points " + change);
            _controller.CreateLevel(_game.ID);
            _controller.StartLevel();

            // The spawner strews the halves at random; here they lie 1 apart on the shelf, pair by pair.
            float x = -2.5f;
            // With x starting at -2.5 and stepping by 1, the four halves land at x -2.5, -1.5,
            // -0.5 and 0.5.
            foreach (HalfObject half in Halves().OrderBy(h => h.Id))
            {
                half.transform.position = new Vector3(x, 0.1f, 0.7f);
                x += 1f;
            }
        }

        /// <summary>
        /// Matched halves are deactivated, so filtering on activeInHierarchy keeps only the halves
        /// still in play.
        /// </summary>
        private static HalfObject[] Halves() => Object.FindObjectsOfType<HalfObject>().Where(h => h.gameObject.activeInHierarchy).ToArray();

        /// <summary>The pointer over the point where the rays start for (x, y): 9.5 before the camera.</summary>
        private static Vector2 At(float x, float y) => Camera.main.WorldToScreenPoint(new Vector3(x, y, -0.5f));

        /// <summary>
        /// Presses a quarter below the half's middle, so the pick still lands once it aims half a unit higher; lets go,
        /// then waits for the half to settle.
        /// </summary>
        private static void Drag(HalfObject half, Vector2 to)
        {
            EngineHost.PointerDown(At(half.transform.position.x, half.transform.position.y - 0.25f));
            EngineHost.Step();
            EngineHost.PointerMove(to);
            EngineHost.Step();
            EngineHost.PointerUp(to);
            EngineHost.Step();
            EngineHost.Run(0.5f);
        }

        /// <summary>Over the merge place, above the halves put on it.</summary>
        private static readonly Vector2 MergePlace = At(2.2f, 0.6f);

        [Fact]
        public void MatchingEveryPairWins()
        {
            HalfObject[] halves = Halves().OrderBy(h => h.Id).ToArray();
            Assert.Equal(4, halves.Length);

            // Halves 0 and 1 are a pair because the halves are sorted by Id.
            Drag(halves[0], MergePlace);
            Drag(halves[1], MergePlace);
            EngineHost.Run(2f);
            Assert.False(halves[0].gameObject.activeSelf);
            Assert.False(halves[1].gameObject.activeSelf);
            // One pair is still on the shelf, so the level must not have finished yet.
            Assert.DoesNotContain("finished", _log);

            Drag(halves[2], MergePlace);
            Drag(halves[3], MergePlace);
            EngineHost.Run(3f);

            // Each of the four halves put scores 10 once, and the win comes only after the last
            // pair.
            Assert.Equal(Enumerable.Repeat("points 10", 4).Append("finished"), _log);
        }

        [Fact]
        public void AHalfOfAnotherPairIsRefusedAndCanBeTakenAway()
        {
            HalfObject[] halves = Halves().OrderBy(h => h.Id).ToArray();
            Drag(halves[0], MergePlace);
            // Half 2 belongs to the other pair, so it is turned away: no second score and it is
            // not placed.
            Drag(halves[2], MergePlace);
            EngineHost.Run(2f);

            Assert.Equal(new[] { "points 10" }, _log);
            Assert.True(halves[0].IsPlaced);
            Assert.False(halves[2].IsPlaced);

            // Taking the refused half up to (0, 3) moves it off the merge place, which lets half 1
            // join its partner there.
            Drag(halves[2], At(0f, 3f));
            Drag(halves[1], MergePlace);
            EngineHost.Run(2f);
            Assert.Equal(new[] { "points 10", "points 10" }, _log);
            Assert.False(halves[1].gameObject.activeSelf);
            // Half 2 stays active because its partner, half 3, was never put.
            Assert.True(halves[2].gameObject.activeSelf);
        }

        [Fact]
        public void AHeldHalfFollowsThePointerOverItselfAndIsPutOnTheMergePlace()
        {
            HalfObject half = Halves().OrderBy(h => h.Id).First();
            EngineHost.PointerDown(At(half.transform.position.x, half.transform.position.y - 0.25f));
            EngineHost.Step();
            foreach (Vector2 to in new[] { At(0f, 3f), At(0.3f, 3.2f) })
            {
                EngineHost.PointerMove(to);
                EngineHost.Run(0.1f);
            }
            // The half's x ends at 0.3, the x of the last pointer target, which shows it tracks
            // the pointer while held.
            Assert.Equal(0.3f, half.transform.position.x, 2);
            EngineHost.PointerMove(MergePlace);
            EngineHost.Run(0.1f);
            EngineHost.PointerUp(MergePlace);
            EngineHost.Run(0.5f);

            Assert.True(half.IsPlaced);
            Assert.Equal(new[] { "points 10" }, _log);
        }

        [Fact]
        public void AWaitingHalfTakenBackOutLeavesTheMergePlaceEmpty()
        {
            HalfObject[] halves = Halves().OrderBy(h => h.Id).ToArray();
            var animated = new List<bool>();
            // Records the animate flag of every points request the merge place raises.
            _game.mergePlace.OnGainGamePointsRequested += (points, animate) => animated.Add(animate);
            Drag(halves[0], MergePlace);
            // Takes half 0 back out of the merge place directly, before its partner arrives.
            _game.mergePlace.CheckAndRemoveHalfObject(halves[0]);
            Drag(halves[1], MergePlace);
            EngineHost.Run(2f);

            // The other half waits on the place alone: no pair is made without its partner.
            Assert.Equal(new[] { false, false }, animated);
            Assert.False(halves[0].IsPlaced);
            // With no pair formed, both halves stay active and neither is consumed.
            Assert.True(halves[0].gameObject.activeSelf && halves[1].gameObject.activeSelf);
        }

        [Fact]
        public void AHalfLetGoAwayFromTheMergePlaceGoesBackToTheSpawnPointAndCanBePutLater()
        {
            HalfObject[] halves = Halves().OrderBy(h => h.Id).ToArray();
            Drag(halves[0], MergePlace);
            Vector3 lying = halves[1].transform.position;
            // Released where the half already lay, which is away from the merge place.
            Drag(halves[1], At(lying.x, lying.y - 0.25f));

            Assert.False(halves[1].IsPlaced);
            // The half ends at x -3, not the -1.5 it was laid at, so it went back to a spawn point
            // rather than staying put.
            Assert.Equal(-3f, halves[1].transform.position.x, 2);
            Assert.Contains(halves[1], _game.movableArea.movableObjects);
            Assert.Equal(new[] { "points 10" }, _log);

            Drag(halves[1], MergePlace);
            Assert.True(halves[1].IsPlaced);
            Assert.DoesNotContain(halves[1], _game.movableArea.movableObjects);
            Assert.Equal(new[] { "points 10", "points 10" }, _log);
        }
    }
}
