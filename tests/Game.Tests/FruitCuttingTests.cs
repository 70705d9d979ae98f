using System.Collections.Generic;
using System.Linq;
using Boot;
using Minigame.FruitCutting;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Fruit Cutting: after the camera's 1.85 s drop each tap cuts the top of the stack of four; all four cut wins, the
    /// knife on an obstacle loses. A fruit turned round (0, 180, 0), as the bottom one of the scene, may get an obstacle put in above it.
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

        [Fact]
        public void CuttingThroughTheStackWins()
        {
            _game.GetComponentsInChildren<Fruit>(true).Single(f => f.name == "Fruit 0").transform.localEulerAngles = Vector3.zero;
            Start();
            Tap(2f);
            for (int i = 0; i < 3; i++) Tap();
            EngineHost.Run(2f);
            Assert.Empty(_log);

            Tap(1.1f);
            Tap(2f);
            Assert.Equal(new[] { "finished" }, _log);
        }

        [Fact]
        public void TapsWhileTheKnifeCutsAreLost()
        {
            _game.GetComponentsInChildren<Fruit>(true).Single(f => f.name == "Fruit 0").transform.localEulerAngles = Vector3.zero;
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
        public void TheKnifeOnAnObstacleLoses()
        {
            Start();
            EngineHost.Run(2f);
            Fruit obstacle = _game.GetComponentsInChildren<Fruit>().Single(f => f.IsObstacle);

            for (int i = 0; i < 4; i++) Tap();
            EngineHost.Run(4.5f);
            Assert.Equal(new[] { "failed" }, _log);
            Assert.True(obstacle.transform.localPosition.y < -2f);
        }

        [Fact]
        public void AfterALossTheRetriedRoundStartsAfreshAndIsWon()
        {
            Start();
            EngineHost.Run(2f);
            for (int i = 0; i < 4; i++) Tap();
            EngineHost.Run(4.5f);
            Assert.Equal(new[] { "failed" }, _log);

            Random.InitState(5); // a sequence that puts no obstacle in
            _controller.ClearLevel();
            Start();
            EngineHost.Run(2f);
            Assert.Equal(-4f, Camera.main.transform.position.y, 3);
            for (int i = 0; i < 4; i++) Tap();
            EngineHost.Run(1.5f);
            Assert.Equal(new[] { "failed", "finished" }, _log);
        }
    }
}
