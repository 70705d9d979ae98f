/*
 * Boots real scenes through BootGame and plays them as a player would: click Start, tap screen
 * points and let real seconds pass. The checks span games: an exception logged when Start is
 * clicked too early, which camera each game taps and moves through, that only the game being
 * played reacts to input, and how the lose panel's button fades in.
 */
using System.Collections.Generic;
using System.Linq;
using _FidgetPopItMiniGame.Scripts;
using Game.MiniGame;
using Lanbenex.UI.Widgets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The boot scene played level after level, as a player meets it from the start.</summary>
    public class BootRunTests : EngineTestBase
    {
        /// <summary>
        /// Single throws unless the controller holds exactly one mini-game of type T.
        /// </summary>
        private static T Game<T>(GameManager gameManager) => gameManager.MiniGameController.miniGames.OfType<T>().Single();

        private static void StartPlaying()
        {
            EngineHost.Run(0.2f);
            Assert.True(EngineHost.Click("Start"));
            EngineHost.Step();
        }

        /// <summary>
        /// Releases after one frame, then waits the given seconds so taps come at a human pace.
        /// </summary>
        private static void Tap(Vector2 at, float after)
        {
            EngineHost.PointerDown(at);
            EngineHost.Step();
            EngineHost.PointerUp(at);
            EngineHost.Run(after);
        }

        [Fact]
        public void StartClickedWhileTheSDKLoadsIsLoggedAndTheMenuFollows()
        {
            GameManager gameManager = BootGame(Boot.Scenes.PillowThrowing.Id);
            var errors = new List<string>();
            // Only exceptions are collected. The handler is added after BootGame, so anything
            // logged during the boot is not counted.
            Application.logMessageReceived += (condition, stackTrace, type) => { if (type == LogType.Exception) errors.Add(condition); };
            EngineHost.Step();

            // Start is clicked one frame after the boot, while the SDK is still loading. It logs
            // one exception and leaves the state at Menu.
            EngineHost.Click("Start");
            EngineHost.Run(0.2f);

            Assert.Single(errors);
            Assert.Equal(GameState.Menu, gameManager.GameState);
        }

        [Fact]
        public void TearTapeIsTornAtAHumanPaceThroughItsOwnCameraAndAfterAWrongTape()
        {
            GameManager gameManager = BootGame(Boot.Scenes.TearTape.Id);
            var game = Game<TearTapeMiniGame>(gameManager);
            StartPlaying();
            // Tear Tape renders through its own camera, which is the main camera while it plays,
            // so taps are converted through it.
            Assert.Same(game.miniGameCamera, Camera.main);
            void Tear(int box, params int[] tapes)
            {
                foreach (int tape in tapes) Tap(game.miniGameCamera.WorldToScreenPoint(game.Boxes[box].Tapes[tape].transform.position), 0.4f);
            }

            // Tearing box 1 out of order leaves it hidden. Tearing box 0 again brings box 1 back,
            // and its three tapes torn in order then leave CurrentIndex at 3.
            Tear(0, 0, 1, 2);
            Tear(1, 0, 2);
            Assert.False(game.Boxes[1].gameObject.activeSelf);
            Tear(0, 0, 1, 2);
            Assert.True(game.Boxes[1].gameObject.activeSelf);
            Tear(1, 0, 1, 2);

            Assert.Equal(3, game.Boxes[1].CurrentIndex);
        }

        [Fact]
        public void FruitCuttingMovesOnlyItsOwnCameraAndItsObstacleLoses()
        {
            GameManager gameManager = BootGame(Boot.Scenes.FruitCutting.Id);
            Transform bootCamera = GameObject.Find("Main Camera").transform;
            EngineHost.Run(0.2f);
            Random.InitState(5); // a sequence that puts the obstacle in above the top fruit
            StartPlaying();
            EngineHost.Run(2f);
            for (int i = 0; i < 4; i++) Tap(new Vector2(540f, 960f), 0.2f);
            EngineHost.Run(4.5f);

            Assert.Equal(GameState.Lose, gameManager.GameState);
            // The boot scene's camera stays at y = 1, so Fruit Cutting moves only its own camera.
            Assert.Equal(1f, bootCamera.position.y);
        }

        [Fact]
        public void OnlyThePlayingGameHearsInputAndHoldsColliders()
        {
            GameManager gameManager = BootGame(Boot.Scenes.PillowThrowing.Id);
            StartPlaying();
            // A drag while Pillow Throwing plays creates no PopitItem and leaves Baby Oiling's
            // lotion at 0, so other games' objects do not react.
            EngineHost.PointerDown(new Vector2(540f, 960f));
            EngineHost.Step();
            EngineHost.PointerMove(new Vector2(490f, 910f));
            EngineHost.Run(1f);

            Assert.Empty(Object.FindObjectsOfType<PopitItem>());
            Assert.Equal(0f, Game<Minigame.BabyOiling.BabyOilingMiniGame>(gameManager).GameLogic.LotionApplyingPercentage());
        }

        [Fact]
        public void TheNoThanksButtonFadesInOnTheLosePanel()
        {
            BootGame(Boot.Scenes.PillowThrowing.Id);
            StartPlaying();
            EngineHost.Run(0.5f);
            Tap(new Vector2(540f, 960f), 1f);

            var group = Object.FindObjectOfType<NoThanksButton>().parentCanvasGroup;
            // The group's alpha is 0 just after the lose panel appears and reaches 1 within 2.5 s.
            Assert.Equal(0f, group.alpha);
            EngineHost.Run(2.5f);
            Assert.Equal(1f, group.alpha);
        }
    }
}
