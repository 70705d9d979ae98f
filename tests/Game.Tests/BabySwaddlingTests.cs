/*
 * Runs Baby Swaddling under its own controller with a main camera, and taps the children of the
 * swaddle objects at their screen positions. The level that plays is chosen from "SaveKey1" in
 * ES3's archived file: saving 1 or 3 before Start plays level 2 or level 0, and with nothing saved
 * level 1 plays. The log takes vibration names from OnVibrationRequested along with "finished", so
 * the order of haptics and the win is checked in one list. Start is not called from the
 * constructor, so each test can seed the save first.
 */
using System.Collections.Generic;
using System.Linq;
using Boot;
using Minigame.BabySwaddling;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Baby Swaddling: the first tap starts play on the level after the one saved in the archive file; level 1 is won by
    /// tapping its columns up to the last, level 0 by five different pieces, levels 2 and 3 by all their pieces.
    /// </summary>
    public class BabySwaddlingTests : EngineTestBase
    {
        private readonly MiniGameController _controller;
        private readonly BabySwaddlingMiniGame _game;
        private readonly List<string> _log = new List<string>();

        public BabySwaddlingTests()
        {
            _controller = ControllerFor(Boot.Scenes.BabySwaddling.Build, out _game, withMainCamera: true);
            _controller.OnMiniGameFinished += g => _log.Add("finished");
            // Haptic types are logged by their enum name, such as "SoftImpact".
            _controller.OnVibrationRequested += h => _log.Add(h.ToString());
        }

        private void Start()
        {
            _controller.CreateLevel(_game.ID);
            _controller.StartLevel();
            EngineHost.Step();
        }

        /// <summary>
        /// level indexes GameLogic.swaddles, and piece indexes that swaddle's children in hierarchy
        /// order.
        /// </summary>
        private void TapPiece(int level, int piece)
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(_game.GameLogic.swaddles[level].transform.GetChild(piece).position);
            EngineHost.PointerDown(screen);
            EngineHost.Step();
            EngineHost.PointerUp(screen);
            EngineHost.Step();
        }

        [Fact]
        public void TappingTheColumnsUpToTheLastWinsTheFirstLevel()
        {
            Start();
            // The first tap only starts play: the swaddle shows but nothing vibrates.
            TapPiece(1, 2);
            Assert.True(_game.GameLogic.swaddles[1].activeSelf);
            Assert.Empty(_log);

            // Column 0 tapped twice and then column 1 give only two SoftImpacts, so a column
            // tapped again does not count a second time.
            TapPiece(1, 0);
            TapPiece(1, 0);
            TapPiece(1, 1);
            EngineHost.Run(2f);
            Assert.Equal(new[] { "SoftImpact", "SoftImpact" }, _log);
            // The archived save already holds 2 while the level is still being played, before the
            // win.
            Assert.Equal(2, ES3.Load<int>("SaveKey1", ES3.ArchivedFilePath));

            TapPiece(1, 2);
            EngineHost.Run(1.1f);
            Assert.Equal(new[] { "SoftImpact", "SoftImpact", "SoftImpact", "finished" }, _log);
            // After the win, the ShootEngine found in the scene is disabled.
            Assert.False(Object.FindObjectOfType<RollBall.ShootEngine>().enabled);
        }

        [Fact]
        public void AfterTheLastLevelFiveDifferentPiecesWinLevelZero()
        {
            // A save of 3 makes level 0 play, as the level after the last.
            ES3.Save("SaveKey1", 3, ES3.ArchivedFilePath);
            Start();
            TapPiece(0, 0);
            Assert.True(_game.GameLogic.swaddles[0].activeSelf);

            // After the starting tap, these five taps all vibrate, but they cover only four
            // different pieces (0 to 3), so there is no win until piece 4.
            foreach (int piece in new[] { 0, 1, 1, 2, 3 })
                TapPiece(0, piece);
            EngineHost.Run(2f);
            Assert.Equal(5, _log.Count(e => e == "SoftImpact"));
            Assert.DoesNotContain("finished", _log);

            TapPiece(0, 4);
            EngineHost.Run(1.1f);
            Assert.Equal("finished", _log.Last());
        }

        [Fact]
        public void LevelTwoIsWonByItsFourPiecesAndTheWinIsSavedWhereTheLevelIsRead()
        {
            // A save of 1 selects level 2. The starting tap on piece 0 is followed by its four
            // pieces, 0 to 3, which win it.
            ES3.Save("SaveKey1", 1, ES3.ArchivedFilePath);
            Start();
            foreach (int piece in new[] { 0, 0, 1, 2, 3 })
                TapPiece(2, piece);
            EngineHost.Run(1.1f);
            Assert.Equal("finished", _log.Last());
            // The win is written to the same archived key the level was read from, and here it
            // leaves 0.
            Assert.Equal(0, ES3.Load<int>("SaveKey1", ES3.ArchivedFilePath));
        }

        [Fact]
        public void APieceRollsOverTheBabyAndClosesAgain()
        {
            ES3.Save("SaveKey1", 3, ES3.ArchivedFilePath);
            Start();
            TapPiece(0, 0);
            TapPiece(0, 3);
            RollObject piece = _game.GameLogic.swaddles[0].transform.GetChild(3).GetComponent<RollObject>();

            // About 1.9 s after the tap, the rolled piece's shape sits 0.12 above its rest height.
            // By 4.1 s it is back at 0.
            EngineHost.Run(1.9f);
            Assert.Equal(0.12f, piece.ShapeRenderer.transform.localPosition.y, 3);
            EngineHost.Run(2.2f);
            Assert.Equal(0f, piece.ShapeRenderer.transform.localPosition.y);
        }

        [Fact]
        public void LevelZeroPlayedAgainStartsOnItsFirstTapAndNeedsFivePiecesAgain()
        {
            // Each round seeds the save again and clears the level so that level 0 starts fresh.
            // Six taps, the first of which only starts play, give no win, and piece 4 adds exactly
            // one finish per round.
            for (int round = 1; round <= 2; round++)
            {
                ES3.Save("SaveKey1", 3, ES3.ArchivedFilePath);
                _controller.ClearLevel();
                Start();
                foreach (int piece in new[] { 0, 0, 1, 1, 2, 3 })
                    TapPiece(0, piece);
                EngineHost.Run(1.1f);
                Assert.Equal(round - 1, _log.Count(e => e == "finished"));

                TapPiece(0, 4);
                EngineHost.Run(1.1f);
                Assert.Equal(round, _log.Count(e => e == "finished"));
            }
        }
    }
}
