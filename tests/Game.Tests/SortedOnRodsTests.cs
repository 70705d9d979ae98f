/*
 * Drives Sorted On Rods through its MiniGameController with simulated pointer drags. The
 * constructor builds the scene, seeds Random with 9 so the layout repeats, then creates and starts
 * a level and waits for it. Each test carries collectibles with Carry and reads the finished and
 * failed events from a shared log. The helpers search the scene on every call, so after a level is
 * rebuilt they return the current round's objects.
 */
using System.Collections.Generic;
using System.Linq;
using Boot;
using Minigame.SortedOnRods;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Sorted On Rods: the collector, dragged by the pointer, vacuums the collectibles in its reach and on release drops
    /// them onto the rod under it; once all four are released, the level is won if every release was on a rod of its
    /// colour.
    /// </summary>
    public class SortedOnRodsTests : EngineTestBase
    {
        private readonly MiniGameController _controller;
        private readonly SortedOnRodsMiniGame _game;
        /// <summary>
        /// Records outcomes in the order the controller raises them, so a test can check both the
        /// result and that it came only once.
        /// </summary>
        private readonly List<string> _log = new List<string>();

        public SortedOnRodsTests()
        {
            _controller = ControllerFor(Boot.Scenes.SortedOnRods.Build, out _game);
            _controller.OnMiniGameFinished += g => _log.Add("finished");
            _controller.OnMiniGameFailed += g => _log.Add("failed");
            // The seed is set before CreateLevel so colours and positions repeat; the
            // round-restart test seeds again with the same value.
            Random.InitState(9);
            _controller.CreateLevel(_game.ID);
            _controller.StartLevel();
            EngineHost.Run(1.1f);
        }

        private Transform Collector => _game.GameLogic.Collector.transform;

        /// <summary>The collectibles lowest first, which with this layout keeps each trip clear of the others.</summary>
        private static Collectible[] Collectibles => Object.FindObjectsOfType<Collectible>().OrderBy(c => c.transform.position.y).ToArray();

        /// <summary>
        /// Aims 0.35 to the right of the rod with that colour. Single throws if no rod, or more
        /// than one, has it.
        /// </summary>
        private static Vector3 Rod(Color color) =>
            Object.FindObjectsOfType<RodScript>().Single(r => r.CollectedColor == color).transform.position + new Vector3(0.35f, 0f, 0f);

        private static Color ColorOf(Collectible collectible) => collectible.GetComponent<Renderer>().material.color;

        /// <summary>Presses on the collector, drags it a second to each stop in turn and lets go.</summary>
        private void Carry(params Vector3[] stops)
        {
            // The press lands on the collector's own screen point so the drag grabs it, and the
            // Step lets the press be handled before the first move.
            EngineHost.PointerDown(Camera.main.WorldToScreenPoint(Collector.position));
            EngineHost.Step();
            foreach (Vector3 stop in stops)
                for (int i = 0; i < 60; i++)
                {
                    EngineHost.PointerMove(Camera.main.WorldToScreenPoint(stop));
                    EngineHost.Step();
                }
            EngineHost.PointerUp(Vector2.zero);
            // Waiting 0.5 s after release lets the drop finish before the next carry or assertion.
            EngineHost.Run(0.5f);
        }

        [Fact]
        public void SortingEveryCollectibleOntoItsRodWins()
        {
            Collectible[] collectibles = Collectibles;
            Assert.Equal(4, collectibles.Length);
            // A first trip to a point just beside the collector, away from any rod, picks up the
            // lowest collectible. It stays active, held two levels under the collector.
            Carry(collectibles[0].transform.position, Collector.position + Vector3.right * 0.2f);
            Assert.True(collectibles[0].gameObject.activeSelf);
            Assert.Equal(Collector, collectibles[0].transform.parent.parent);

            foreach (Collectible collectible in collectibles)
                Carry(collectible.transform.position, Rod(ColorOf(collectible)));
            Assert.All(collectibles, c => Assert.False(c.gameObject.activeSelf));
            // No event yet; the result arrives only after the further 1 s run.
            Assert.Empty(_log);
            EngineHost.Run(1f);
            Assert.Equal(new[] { "finished" }, _log);
        }

        [Fact]
        public void RedsOnTheBlueRodFailEvenWhenTheBluesFollow()
        {
            // OrderBy on a bool puts false first, so every non-blue collectible lands on the blue
            // rod before the blues do.
            foreach (Collectible collectible in Collectibles.OrderBy(c => ColorOf(c) == Color.blue))
                Carry(collectible.transform.position, Rod(Color.blue));
            EngineHost.Run(2f);
            Assert.Equal(new[] { "failed" }, _log);
        }

        [Fact]
        public void ALastLoadWithAnotherColourOnTheRodFailsOnce()
        {
            Collectible[] collectibles = Collectibles;
            foreach (Collectible collectible in collectibles.Take(2))
                Carry(collectible.transform.position, Rod(ColorOf(collectible)));
            Assert.NotEqual(ColorOf(collectibles[2]), ColorOf(collectibles[3]));
            // The third collectible's trip passes over the fourth, so both are held when released
            // on the red rod. The earlier assertion ensures they differ in colour, and the log
            // must show a single failure.
            Carry(collectibles[2].transform.position, collectibles[3].transform.position, Rod(Color.red));
            EngineHost.Run(2f);

            Assert.Equal(new[] { "failed" }, _log);
        }

        [Fact]
        public void TheNextRoundStartsWithTheCameraAndTheCollectorBackAndIsSortedAgain()
        {
            void SortAll()
            {
                foreach (Collectible collectible in Collectibles)
                    Carry(collectible.transform.position, Rod(ColorOf(collectible)));
                EngineHost.Run(1f);
            }
            Vector3 camera = Camera.main.transform.position, collector = Collector.position;
            SortAll();
            _controller.ClearLevel();
            Random.InitState(9);
            _controller.CreateLevel(_game.ID);
            _controller.StartLevel();
            EngineHost.Run(1.1f);
            // Because the seed is reused, the camera and collector must be back at the positions
            // captured before the first sort.
            Assert.Equal((camera, collector), (Camera.main.transform.position, Collector.position));

            SortAll();
            // After the second sort the camera sits 1.5 below where it started, checked to three
            // decimals.
            Assert.Equal(camera.y - 1.5f, Camera.main.transform.position.y, 3);
            Assert.Equal(new[] { "finished", "finished" }, _log);
        }

        [Fact]
        public void DraggedOffItsRodTheCollectorStaysThereAndAPieceOutsideTheEdgeDehoversWhatItHolds()
        {
            Collectible[] collectibles = Collectibles;
            // Unlike Rod, this targets the rod's own position without the 0.35 offset.
            Vector3 rod = Rod(ColorOf(collectibles[0])) - new Vector3(0.35f, 0f, 0f);
            Carry(collectibles[0].transform.position, rod);
            EngineHost.PointerDown(Camera.main.WorldToScreenPoint(Collector.position));
            EngineHost.Step();
            EngineHost.PointerMove(Camera.main.WorldToScreenPoint(rod + Vector3.right));
            EngineHost.Step();
            // One frame of dragging a unit to the right must leave the collector within 0.5 of the
            // rod.
            Assert.True(Vector2.Distance(rod, Collector.position) < 0.5f);
            EngineHost.PointerUp(Vector2.zero);

            Carry(collectibles[1].transform.position);
            // Released away from every rod, the second collectible stays held with its Line shown.
            Assert.True(collectibles[1].Line.activeSelf);
            // Moving the collector and another piece by hand, then taking one Step, lets the logic
            // react without pointer input.
            Collector.position = new Vector3(-0.1f, Collector.position.y, 0f);
            collectibles[3].transform.position = new Vector3(0.25f, Collector.position.y, 0f); // in reach, right of the edge area
            EngineHost.Step();
            Assert.False(collectibles[1].Line.activeSelf);
            Assert.Equal(_game.GameLogic.CollectibleArea, collectibles[1].transform.parent);
        }

        [Fact]
        public void ARoundLeftBeforeItsRodsAreBuiltLeavesTheRodPrefabsWhole()
        {
            // Keeps the first collection's rod references from before any rebuild, to check later
            // that clearing rounds early destroyed none of them.
            RodScript[] prefabs = _game.GameLogic.RodsCollection[0].Rods;
            for (int round = 0; round < 2; round++)
            {
                _controller.ClearLevel();
                _controller.CreateLevel(_game.ID);
                _controller.StartLevel();
                // 0.5 s is shorter than the 1.1 s start wait used elsewhere, so each round is
                // cleared before it has fully started.
                EngineHost.Run(0.5f);
            }
            EngineHost.Run(1f);

            // p != null uses Unity's overloaded comparison, which also treats destroyed objects as
            // null.
            Assert.All(prefabs, p => Assert.True(p != null));
            // Only the last round's two rods remain in the scene.
            Assert.Equal(2, Object.FindObjectsOfType<RodScript>().Length);
        }
    }
}
