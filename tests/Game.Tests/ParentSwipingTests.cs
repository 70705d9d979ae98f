/*
 * Tests Parent Swiping first on a level built by hand with a single kind of baby, then from the
 * boot scene with its Start, Retry and interstitial buttons. A swipe is a press and a release 300
 * px to the side, one step apart. The log collects "finished", "failed" and the side reported by
 * OnFirstParentSideFound, so the order of outcomes can be checked as one sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Game.MiniGame.ParentSwiping;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Parent Swiping's rules: a swipe right hands the baby over when its couple is the right one, a swipe left when it
    /// is not, and a right couple counts once; every baby handed over wins, a wrong swipe loses.
    /// </summary>
    public class ParentSwipingTests : EngineTestBase
    {
        private readonly MiniGameController _controller;
        private readonly ParentSwipingMiniGame _game;
        private readonly List<string> _log = new List<string>();

        public ParentSwipingTests()
        {
            // The root stays inactive while the scene is built and changed, and is switched on
            // only once the controller holds the game.
            var root = new GameObject("Scene");
            root.SetActive(false);
            _game = Boot.Scenes.ParentSwiping.Build(root.transform);
            // Every baby is Baby A, whose couple is the right one until it has had a baby.
            _game.allBabies = new[] { _game.allBabies[0] };
            _controller = new GameObject("MiniGameController").AddComponent<MiniGameController>();
            _controller.miniGames = new BaseMiniGame[] { _game };
            root.SetActive(true);

            var gameData = ScriptableObject.CreateInstance<GameData>();
            gameData.levelOrder = _game.ID.ToString();
            _controller.InitializeAfterLoading(gameData);
            _controller.OnMiniGameFinished += g => _log.Add("finished");
            _controller.OnMiniGameFailed += g => _log.Add("failed");
            _game.OnFirstParentSideFound += side => _log.Add(side.ToString());
            _controller.CreateLevel(_game.ID);
            _controller.StartLevel();
            // Lets the level settle for half a second before any test swipes.
            EngineHost.Run(0.5f);
        }

        internal static void Swipe(float dx)
        {
            EngineHost.PointerDown(new Vector2(540f, 960f));
            EngineHost.Step();
            EngineHost.PointerUp(new Vector2(540f + dx, 960f));
            EngineHost.Step();
        }

        [Fact]
        public void HandingEveryBabyToItsSideWins()
        {
            Swipe(300f);
            EngineHost.Run(2f);
            Swipe(-300f);
            EngineHost.Run(2f);
            Swipe(-300f);
            Assert.DoesNotContain("finished", _log);
            EngineHost.Run(2f);

            // After the first handover Baby A's couple has had a baby and is no longer right, so
            // the second and third babies have to go left.
            Assert.Equal(new[] { "MoveRight", "MoveLeft", "MoveLeft", "finished" }, _log);
            // The slider is full, at 100, once all three babies have been handed over.
            Assert.Equal(100f, _game.GetComponentInChildren<SliderManager>().Slider.value, 1);
        }

        [Fact]
        public void AHandoverSendsTheNextBabyUpAndReportsProgressAsAFraction()
        {
            var progress = new List<float>();
            _game.OnProgressChanged += value => progress.Add(value);
            ParentSwipingBaby[] babies = Object.FindObjectsOfType<ParentSwipingBaby>().Where(baby => baby.gameObject.activeInHierarchy).ToArray();
            Vector3[] starts = babies.Select(baby => baby.transform.position).ToArray();

            Swipe(300f);
            EngineHost.Run(2.5f);

            // The baby handed over goes on to its side and the next one comes up; the others wait in their cradles.
            Assert.Equal(2, babies.Where((baby, i) => baby.transform.position != starts[i]).Count());
            Assert.All(progress, value => Assert.InRange(value, 0f, 1f));
            // One of three babies has been handed over, which gives a progress of 1/3.
            Assert.Equal(1f / 3f, progress[^1], 3);
        }

        [Fact]
        public void AWrongSwipeLosesAndLocksTheSwipes()
        {
            Swipe(-300f);
            EngineHost.Run(2f);
            Swipe(300f);
            EngineHost.Run(2f);

            // Once the wrong swipe has lost, the later right swipe adds no further entry to the
            // log.
            Assert.Equal(new[] { "failed" }, _log);
        }

        [Fact]
        public void AShortDragOrASwipeWhileTheLineMovesCountsForNothing()
        {
            // A 10 px drag in either direction is too short to count as a swipe.
            Swipe(10f);
            Swipe(-10f);
            EngineHost.Run(1f);
            Assert.Empty(_log);

            Swipe(300f);
            // This second swipe comes while the line is still moving after the first, so only one
            // MoveRight is logged.
            Swipe(300f);
            EngineHost.Run(2f);
            Assert.Equal(new[] { "MoveRight" }, _log);
        }
    }

    /// <summary>Parent Swiping from the boot scene: a retried round and the next one start afresh.</summary>
    public class ParentSwipingFromTheStartTests : EngineTestBase
    {
        [Fact]
        public void ARetriedRoundAndTheNextOneAreWonByTheSamePlay()
        {
            GameManager gameManager = BootGame(Boot.Scenes.ParentSwiping.Id);
            var game = gameManager.MiniGameController.miniGames.OfType<ParentSwipingMiniGame>().Single();
            // Trims allBabies to Baby A, as the other test class does, so both rounds can be won
            // with the same right, left, left play.
            game.allBabies = new[] { game.allBabies[0] };
            var log = new List<string>();
            gameManager.MiniGameController.OnMiniGameFinished += g => log.Add("finished");
            EngineHost.Run(0.2f);
            EngineHost.Click("Start");
            EngineHost.Run(0.5f);
            // A left swipe on the first baby is wrong, so the round is lost and a Retry button
            // must then appear.
            ParentSwipingTests.Swipe(-300f);
            EngineHost.Run(2f);
            Assert.True(EngineHost.Click("Retry"));

            for (int round = 1; round <= 2; round++)
            {
                EngineHost.Run(0.5f);
                foreach (float dx in new[] { 300f, -300f, -300f })
                {
                    ParentSwipingTests.Swipe(dx);
                    EngineHost.Run(2f);
                }
                // Each won round adds one "finished", and clicking InterstitialClose afterwards
                // leads into the next round.
                Assert.Equal(round, log.Count);
                EngineHost.Click("InterstitialClose");
            }
        }
    }
}
