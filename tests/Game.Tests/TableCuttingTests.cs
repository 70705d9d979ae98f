/*
 * Boots the Table Cutting scene, logs finished events and every progress value the game reports,
 * and presses Start. Tests move the cutter with Drag, or place tagged trigger boxes by hand with
 * Trigger to release or block cubes. Over turns millimetres into screen x: 2 mm gives (0.002 −
 * 0.000375) × 96000 = 156 pixels.
 */
using System.Collections.Generic;
using System.Linq;
using Boot;
using Game.MiniGame.TableCutting;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Table Cutting from the boot scene: a table of 8 cubes in 4 columns (x 2, 4.7, 7.3 and 10 mm), the cutter head following
    /// the held pointer along x, cubes released by the tagged triggers they touch.
    /// </summary>
    public class TableCuttingTests : EngineTestBase
    {
        private readonly TableCuttingMiniGame _game;
        private readonly List<string> _log = new List<string>();

        public TableCuttingTests()
        {
            GameManager gameManager = BootGame(Boot.Scenes.TableCutting.Id);
            _game = gameManager.MiniGameController.miniGames.OfType<TableCuttingMiniGame>().Single();
            EngineHost.Run(0.2f);
            gameManager.MiniGameController.OnMiniGameFinished += g => _log.Add("finished");
            _game.OnProgressChanged += progress => _log.Add("progress " + progress);
            EngineHost.Click("Start");
            EngineHost.Step();
        }

        /// <summary>
        /// Read anew each time, so after a clean it returns the fresh grid's cubes.
        /// </summary>
        private Cube[] Cubes => _game.table.GetComponentsInChildren<Cube>();

        /// <summary>The screen point over the table at that x (mm), on the cutter's line.</summary>
        private static Vector2 Over(float millimetres) => new Vector2((millimetres / 1000f - 0.000375f) * 96000f, 960f);

        private static void Drag(float fromMillimetres, float toMillimetres)
        {
            EngineHost.PointerDown(Over(fromMillimetres));
            EngineHost.Step();
            // 0.25 is exact in binary, so the loop lands on the end value. A drag from 0.5 to 5.5
            // mm makes 21 moves with 0.05 s after each.
            for (float x = fromMillimetres; x <= toMillimetres; x += 0.25f)
            {
                EngineHost.PointerMove(Over(x));
                EngineHost.Run(0.05f);
            }
            EngineHost.PointerUp(Over(toMillimetres));
            EngineHost.Step();
        }

        [Fact]
        public void DraggingTheCutterAcrossHalfTheTableCleansItAndWins()
        {
            Assert.Equal(8, Cubes.Length);

            Drag(0.5f, 5.5f);
            Cube thrown = Cubes[0];
            // After the drag, the first cube in hierarchy order is no longer kinematic and has
            // been thrown right of 0.5 and below 0.
            Assert.False(thrown.thisRigidbody.isKinematic);
            Assert.True(thrown.transform.position.x > 0.5f && thrown.transform.position.y < 0f);
            EngineHost.Run(1.5f);

            // The 4th cube cleans the table; the fresh grid of the fetched pair (10 × 6 mm: 4 columns of 3 cubes) laid under
            // the cutter counts from nothing.
            Assert.Equal(new[] { "progress 0.125", "progress 0.25", "progress 0.375", "progress 0.5", "progress 0.083333336", "progress 0.16666667", "progress 0.25" },
                _log.TakeWhile(entry => entry != "finished"));
            // Assert.Single with a value requires exactly one finished entry.
            Assert.Single(_log, "finished");
        }

        [Fact]
        public void TheNextRoundStartsAfreshAndIsWonTheSameWay()
        {
            Drag(0.5f, 5.5f);
            EngineHost.Run(1.5f);
            string[] firstRound = _log.ToArray();
            _log.Clear();

            Drag(0.5f, 5.5f);
            EngineHost.Run(1.5f);
            // The same progress entries and a single finish again, so nothing from the first round
            // carries over.
            Assert.Equal(firstRound, _log);
        }

        [Fact]
        public void FewerThanHalfTheCubesLeaveTheTableUncleaned()
        {
            // Stopping at 3 mm releases two of the eight cubes, 0.25, below the half needed. There
            // is no finish, and Cubes still counts 8.
            Drag(0.5f, 3f);
            EngineHost.Run(1.5f);

            Assert.Equal(new[] { "progress 0.125", "progress 0.25" }, _log);
            Assert.Equal(8, Cubes.Length);
            // The head ends within 0.2 mm of 3 mm, 0.003 in world units, where the drag stopped.
            Assert.InRange(_game.table.cutterHead.position.x, 0.0028f, 0.0032f);
        }

        [Fact]
        public void ACubeOfTheCleanedGridCountsNoMore()
        {
            // The rightmost cube is taken before the drag that cleans the table.
            Cube kept = Cubes.OrderBy(cube => cube.transform.position.x).Last();
            Drag(0.5f, 5.5f);
            _log.Clear();

            kept.transform.position = new Vector3(0.05f, 0f, 0f);
            // A release trigger placed on the kept cube frees it, but its grid is already cleaned,
            // so no progress is logged.
            Trigger("K_Release", kept.transform.position);
            EngineHost.Step(0.02f);

            Assert.False(kept.thisRigidbody.isKinematic);
            Assert.Empty(_log);
        }

        [Fact]
        public void TheCutterFollowsThePointerBackAfterItWasHeldPastTheCuttersReach()
        {
            EngineHost.PointerDown(Over(0.5f));
            EngineHost.Step();
            EngineHost.PointerMove(Over(11.6f));
            EngineHost.Run(3f);
            // Held at 11.6 mm for 3 s, the head stops at 0.011.
            Assert.Equal(0.011f, _game.table.cutterHead.position.x, 5);

            EngineHost.PointerMove(Over(6f));
            EngineHost.Run(0.15f);
            // Within 0.15 s of the pointer returning to 6 mm, the head is within 0.2 mm of it.
            Assert.InRange(_game.table.cutterHead.position.x, 0.0058f, 0.0062f);
        }

        [Fact]
        public void ACubeReleasesOnceAndABlockLiftsItWithoutThrowing()
        {
            Cube[] cubes = Cubes;
            // A block trigger goes on the seventh cube, then a release trigger at the block's
            // position.
            GameObject block = Trigger("K_Block", cubes[6].transform.position);
            EngineHost.Step(0.02f);
            Trigger("K_Release", block.transform.position);
            EngineHost.Step(0.02f);

            // Both triggers together yield only the 0.125 and 0.25 steps.
            Assert.Equal(new[] { "progress 0.125", "progress 0.25" }, _log);
            Vector3 velocity = cubes[6].thisRigidbody.velocity;
            // The blocked cube moves straight up, with no sideways speed and upward speed above
            // 1.5.
            Assert.True(velocity.x == 0f && velocity.y > 1.5f);
        }

        private static GameObject Trigger(string tag, Vector3 position)
        {
            // Each box is a 1 × 20 × 1 mm trigger bar carrying the given tag, which is what the
            // cubes react to.
            var trigger = new GameObject(tag, typeof(BoxCollider)) { tag = tag };
            trigger.GetComponent<BoxCollider>().isTrigger = true;
            trigger.transform.position = position;
            trigger.transform.localScale = new Vector3(0.001f, 0.02f, 0.001f);
            return trigger;
        }
    }
}
