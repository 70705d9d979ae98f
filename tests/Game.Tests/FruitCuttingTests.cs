using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Boot;
using Minigame.FruitCutting;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Fruit Cutting: after the camera's 1.85 s drop each tap cuts the top of the stack; cutting the level's four wins,
    /// the knife on an obstacle loses. An obstacle may be put in above a fruit turned round (0, 180, 0), as the bottom and
    /// the top one of the scene, and the spare fruits are then fed on top of the stack.
    /// </summary>
    public class FruitCuttingTests : EngineTestBase
    {
        private readonly MiniGameController _controller;
        private readonly FruitCuttingMiniGame _game;
        private readonly List<string> _log = new List<string>();

        public FruitCuttingTests()
        {
            _controller = ControllerFor(Boot.Scenes.FruitCutting.Build, out _game);
            _controller.OnMiniGameFinished += g => _log.Add("finished");
            _controller.OnMiniGameFailed += g => _log.Add("failed");
        }

        private void Start()
        {
            _controller.CreateLevel(_game.ID);
            _controller.StartLevel();
        }

        private static void Tap(float after = 0.2f)
        {
            EngineHost.PointerDown(new Vector2(540f, 960f));
            EngineHost.Step();
            EngineHost.PointerUp(new Vector2(540f, 960f));
            EngineHost.Run(after);
        }

        private void Unturn()
        {
            foreach (Fruit fruit in _game.GetComponentsInChildren<Fruit>(true))
                fruit.transform.localEulerAngles = Vector3.zero;
        }

        private void AssertObstacleFedOver(int index)
        {
            List<Fruit> stack = _game.GameLogic.FruitPool.CurrentFruits;
            Assert.Equal(8, stack.Distinct().Count());
            Assert.Equal(8, stack.Count);
            Assert.True(stack[index].IsObstacle);
        }

        [Fact]
        public void AnObstacleUnderTheFedFruitsIsNotReachedAndTheRoundIsWon()
        {
            Start(); // the test's random sequence puts the obstacle in above the bottom fruit
            EngineHost.Run(2f);
            AssertObstacleFedOver(1);

            for (int i = 0; i < 3; i++) Tap();
            EngineHost.Run(2f);
            Assert.Empty(_log);
            Assert.Equal(0.3f, _game.GameLogic.Progress, 3); // each fruit slashed
            Tap(1.1f);
            Assert.Equal(new[] { "finished" }, _log);
        }

        [Fact]
        public void TapsWhileTheKnifeCutsAreLost()
        {
            Unturn();
            Start();
            EngineHost.Run(2f);
            for (int i = 0; i < 4; i++) Tap(0.05f);
            EngineHost.Run(2f);
            Assert.Empty(_log);

            Tap();
            Tap(1.1f);
            Assert.Equal(new[] { "finished" }, _log);
        }

        [Fact]
        public void TheKnifeOnAnObstacleBeforeTheCountLoses()
        {
            Random.InitState(5); // a sequence that puts the obstacle in above the top fruit
            Start();
            EngineHost.Run(2f);
            AssertObstacleFedOver(4);
            Fruit obstacle = _game.GameLogic.FruitPool.CurrentFruits[4];

            for (int i = 0; i < 4; i++) Tap();
            EngineHost.Run(4.5f);
            Assert.Equal(new[] { "failed" }, _log);
            Assert.Equal(-2f, obstacle.transform.localPosition.y, 3); // fallen 4 from its place at 2
        }

        [Fact]
        public void AfterALossTheRetriedRoundStartsAfreshAndIsWon()
        {
            Random.InitState(5);
            Start();
            EngineHost.Run(2f);
            for (int i = 0; i < 4; i++) Tap();
            EngineHost.Run(4.5f);
            Assert.Equal(new[] { "failed" }, _log);

            Random.InitState(0);
            _controller.ClearLevel();
            Start();
            EngineHost.Run(2f);
            Assert.Equal(-4f, Camera.main.transform.position.y, 3);
            AssertObstacleFedOver(1);
            for (int i = 0; i < 4; i++) Tap();
            EngineHost.Run(1.5f);
            Assert.Equal(new[] { "failed", "finished" }, _log);
        }

        [Fact]
        public void APoolWithOnlyAnObstacleLeftToHandOutGivesNothing()
        {
            FruitPool pool = _game.GetComponentInChildren<FruitPool>(true);
            pool.Models.RemoveAt(0); // two fruits and the obstacle
            Start();
            EngineHost.Run(2f);
            pool.ReturnAll();
            Fruit[] fruits = { pool.GetObject(), pool.GetObject() };
            Task<Fruit> third = Task.Run(pool.GetObject);

            Assert.True(third.Wait(1000));
            Assert.Null(third.Result);
            Assert.All(fruits, fruit => Assert.False(fruit.IsObstacle));
        }
    }
}
