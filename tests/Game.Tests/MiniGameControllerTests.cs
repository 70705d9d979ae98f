/*
 * Checks how MiniGameController turns a comma-separated level order into a list of mini-games,
 * when it takes the remote order instead of the local one, and how it passes on the running
 * mini-game's events. Each test builds two probe games and a fresh controller.
 * InitializeAfterLoading must run before CreateLevel and StartLevel. After ClearLevel, events from
 * the cleared game no longer reach the listeners. Malformed orders and unknown IDs are expected to
 * throw instead of being skipped.
 */
using System;
using System.Collections.Generic;
using MoreMountains.NiceVibrations;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MiniGameControllerTests : EngineTestBase
    {
        private readonly MiniGameController _controller;
        /// <summary>
        /// _game0 keeps its default ID, which the expectations below treat as 0; _game2 is given ID
        /// 2 in the constructor.
        /// </summary>
        private readonly ProbeMiniGame _game0, _game2;
        private readonly GameData _gameData = ScriptableObject.CreateInstance<GameData>();

        public MiniGameControllerTests()
        {
            _game0 = new GameObject("Game0").AddComponent<ProbeMiniGame>();
            _game2 = new GameObject("Game2").AddComponent<ProbeMiniGame>();
            _game2.ID = 2;
            _controller = new GameObject("MiniGameController").AddComponent<MiniGameController>();
            _controller.miniGames = new BaseMiniGame[] { _game0, _game2 };
            // IDs may repeat, so "2,0,2" yields three entries, two of which are the same game
            // object.
            _gameData.levelOrder = "2,0,2";
        }

        [Fact]
        public void LevelOrderBecomesTheLevelList()
        {
            _controller.InitializeAfterLoading(_gameData);

            Assert.Equal(new BaseMiniGame[] { _game2, _game0, _game2 }, _controller.LevelList);
            // Loading is expected to deactivate every mini-game, so only the one made by
            // CreateLevel becomes visible.
            Assert.False(_game0.gameObject.activeSelf);
            Assert.False(_game2.gameObject.activeSelf);
        }

        [Fact]
        public void RemoteLevelOrderIsUsedOnlyWhenRemoteSettingsAreActive()
        {
            // RemoteConfigs.LevelOrder is static, so the finally block clears it to keep "0" from
            // reaching other tests.
            RemoteConfigs.LevelOrder = "0";
            try
            {
                _controller.InitializeAfterLoading(_gameData);
                // isActiveRemoteSettings is still false, so the local "2,0,2" is used and gives
                // three levels.
                Assert.Equal(3, _controller.LevelList.Count);

                _gameData.isActiveRemoteSettings = true;
                _controller.InitializeAfterLoading(_gameData);
                Assert.Equal(new BaseMiniGame[] { _game0 }, _controller.LevelList);
            }
            finally
            {
                RemoteConfigs.LevelOrder = null;
            }
        }

        [Fact]
        public void CreateStartAndClearALevelRelaysItsEvents()
        {
            var log = new List<string>();
            _controller.OnMiniGameStarted += g => log.Add("started " + g.ID);
            // Reading IsActive inside the handler shows the controller's state at the moment it
            // raises the event: the expected log has it still active on a finish but already
            // inactive on a fail.
            _controller.OnMiniGameFinished += g => log.Add("finished " + g.ID + " active " + _controller.IsActive);
            _controller.OnMiniGameFailed += g => log.Add("failed " + g.ID + " active " + _controller.IsActive);
            _controller.OnGamePointsChanged += (c, anim) => log.Add("points " + c);
            _controller.OnVibrationRequested += h => log.Add("vibrate " + h);
            _controller.InitializeAfterLoading(_gameData);

            _controller.CreateLevel(2);
            Assert.True(_game2.gameObject.activeSelf);
            Assert.False(_controller.IsActive);
            _controller.StartLevel();
            Assert.True(_controller.IsActive);
            Assert.Same(_game2, _controller.ActiveMiniGame);
            Assert.Equal(1, _game2.StartCount);
            _game2.Points(5);
            _game2.Penalty(2);
            _game2.Buzz(HapticTypes.LightImpact);
            _game2.Win(0.5f);
            // Win is given a 0.5 s delay, so a full second is run to let the finish event arrive
            // before ClearLevel.
            EngineHost.Run(1f);

            _controller.ClearLevel();
            Assert.False(_game2.gameObject.activeSelf);
            // These points come after ClearLevel, which is why no "points 1" appears in the
            // expected log.
            _game2.Points(1);

            _controller.CreateLevel(0);
            _controller.StartLevel();
            _game0.Lose(0f);
            // The loss also produces a Failure vibration request, which the expected log places
            // after the failed event.
            EngineHost.Run(0.1f);

            Assert.Equal(new[] { "started 2", "points 5", "points -2", "vibrate LightImpact", "finished 2 active True",
                "started 0", "failed 0 active False", "vibrate Failure" }, log);
        }

        [Fact]
        public void BadLevelOrdersAndUnknownIdsThrow()
        {
            // The empty entry between the commas cannot be parsed as a number, so loading throws
            // FormatException.
            _gameData.levelOrder = "2,,0";
            Assert.Throws<FormatException>(() => _controller.InitializeAfterLoading(_gameData));

            var controller = new GameObject("Other").AddComponent<MiniGameController>();
            controller.miniGames = new BaseMiniGame[] { _game0 };
            _gameData.levelOrder = "0,7";
            // ID 7 matches no game in this controller's miniGames, so loading throws
            // KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => controller.InitializeAfterLoading(_gameData));

            _gameData.levelOrder = "0";
            controller.InitializeAfterLoading(_gameData);
            // Loading "0" succeeds, but CreateLevel still rejects an ID that is absent from
            // miniGames.
            Assert.Throws<KeyNotFoundException>(() => controller.CreateLevel(2));
        }
    }
}
