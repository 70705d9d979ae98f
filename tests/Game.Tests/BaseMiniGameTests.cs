/*
 * Drives the base mini-game's win, lose and level-time rules on a bare ProbeMiniGame with ID 3 and
 * a new GameData. The pre-finish, finish, fail and vibration events are logged in order, so both
 * the order of events and the single firing are checked.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BaseMiniGameTests : EngineTestBase
    {
        private readonly ProbeMiniGame _game;
        /// <summary>
        /// New for each test, so PreviousLevelTime starts with no entry for ID 3.
        /// </summary>
        private readonly GameData _gameData = ScriptableObject.CreateInstance<GameData>();
        private readonly List<string> _log = new List<string>();

        public BaseMiniGameTests()
        {
            _game = new GameObject("Game").AddComponent<ProbeMiniGame>();
            _game.ID = 3;
            _game.OnMiniGamePreFinished += g => _log.Add("prefinished");
            _game.OnMiniGameFinished += g => _log.Add("finished");
            _game.OnMiniGameFailed += g => _log.Add("failed");
            _game.OnVibrationRequested += h => _log.Add("vibrate " + h);
        }

        [Fact]
        public void FinishRunsAfterItsDelayOnUnscaledTimeAndOnce()
        {
            _game.StartMiniGame(_gameData);
            // A time scale of 0 would freeze scaled timers. The win still lands between 0.9 s and
            // 1.1 s, which shows the delay runs on unscaled time.
            Time.timeScale = 0f;
            _game.Win(1f);

            EngineHost.Run(0.9f);
            Assert.Empty(_log);
            EngineHost.Run(0.2f);
            // The extra two seconds show that the events fire only once.
            EngineHost.Run(2f);

            Assert.Equal(new[] { "prefinished", "finished" }, _log);
            Assert.False(_game.IsActive);
        }

        [Fact]
        public void FailRunsAfterItsDelayAndVibratesOnce()
        {
            _game.StartMiniGame(_gameData);
            _game.Lose(0.5f);

            EngineHost.Run(0.4f);
            Assert.Empty(_log);
            EngineHost.Run(1f);

            // The failed event comes before its Failure vibration, and each is raised once.
            Assert.Equal(new[] { "failed", "vibrate Failure" }, _log);
            Assert.False(_game.IsActive);
        }

        [Fact]
        public void LevelTimeAddsUpOverRoundsThroughPreviousLevelTime()
        {
            // The entry is keyed by the game's ID 3, so the level time becomes 12.5 + 30 played
            // seconds = 42.5.
            _gameData.PreviousLevelTime[3] = 12.5f;
            _game.StartMiniGame(_gameData);
            EngineHost.Run(30f);
            _game.Win(0f);
            EngineHost.Step();

            Assert.Equal(42.5f, _game.LevelTime, 1);
        }
    }
}
