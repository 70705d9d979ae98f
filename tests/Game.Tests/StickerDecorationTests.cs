/*
 * Boots the Sticker Decoration scene through GameManager and checks every sticker is hidden before
 * Start. It then logs the finished and failed events and presses Start. Tests peel stickers with
 * simulated drags. Lifted and Others read the isUnsticked flags on each use, so they follow
 * whichever sticker the current round lifted.
 */
using System.Collections.Generic;
using System.Linq;
using Boot;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Sticker Decoration from the boot scene: three stickers on shuffled spots (x 0, y 3, 0 and -3), one lifted by the game;
    /// the player drags a sticker's tab to peel it off and place it.
    /// </summary>
    public class StickerDecorationTests : EngineTestBase
    {
        private readonly StickerDecorationMiniGame _game;
        private readonly List<string> _log = new List<string>();

        public StickerDecorationTests()
        {
            GameManager gameManager = BootGame(Boot.Scenes.StickerDecoration.Id);
            _game = gameManager.MiniGameController.miniGames.OfType<StickerDecorationMiniGame>().Single();
            EngineHost.Run(0.2f);
            // Before Start every sticker is inactive; once the round begins they all show.
            Assert.All(_game.stickerInfos, info => Assert.False(info.sticker.gameObject.activeSelf));
            gameManager.MiniGameController.OnMiniGameFinished += g => _log.Add("finished");
            gameManager.MiniGameController.OnMiniGameFailed += g => _log.Add("failed");
            EngineHost.Click("Start");
            EngineHost.Step();
        }

        private Sticker Lifted => _game.stickerInfos.Single(info => info.isUnsticked).sticker;
        private Sticker[] Others => _game.stickerInfos.Where(info => !info.isUnsticked).Select(info => info.sticker).ToArray();

        /// <summary>
        /// Maps world to screen at 192 pixels per unit around (540, 960): the tab at (0, 3) gives
        /// (540, 1536).
        /// </summary>
        private static Vector2 Screen(Vector3 world) => new Vector2(540f + world.x * 192f, 960f + world.y * 192f);

        /// <summary>Presses the tab and drags it up and to the right, as a finger lifts a sticker's corner.</summary>
        private static void Peel(Vector3 tab)
        {
            EngineHost.PointerDown(Screen(tab));
            EngineHost.Step();
            // Five moves of 0.07 in x and y end 0.35 up and right of the tab, and the release goes
            // back to the tab itself.
            for (int i = 1; i <= 5; i++)
            {
                EngineHost.PointerMove(Screen(tab + new Vector3(0.07f, 0.07f) * i));
                EngineHost.Step();
            }
            EngineHost.PointerUp(Screen(tab));
            EngineHost.Step();
        }

        [Fact]
        public void PeelingTheLiftedStickerPlacesItAndWins()
        {
            // Waits 2 s so the game has finished lifting its sticker before the player acts.
            EngineHost.Run(2f);
            Sticker lifted = Lifted;

            Peel(lifted.transform.position);
            // The sticker is placed at once on the peel, before the 1.5 s wait for the finished
            // event.
            Assert.True(lifted.transform.IsChildOf(_game.finalStickerParent));
            EngineHost.Run(1.5f);

            Assert.Equal(new[] { "finished" }, _log);
        }

        [Fact]
        public void PeelingAnotherStickerFirstLosesAndTheRoundEndsOnce()
        {
            EngineHost.Run(2f);
            Sticker other = Others[0], lifted = Lifted;

            Peel(other.transform.position);
            // Peeling the lifted sticker after a wrong peel must not add a second result.
            Peel(lifted.transform.position);
            EngineHost.Run(1.5f);

            // The wrongly peeled sticker is still moved onto the final parent.
            Assert.Same(_game.finalStickerParent, other.transform.parent);
            Assert.Equal(new[] { "failed" }, _log);
        }

        [Fact]
        public void ARetriedRoundAndTheNextOneStartWithEveryStickerOnTheSheet()
        {
            EngineHost.Run(2f);
            Peel(Others[0].transform.position);
            EngineHost.Run(1.5f);
            // After the loss, the Retry button must be found and clicked to start the round again.
            Assert.True(EngineHost.Click("Retry"));

            for (int round = 1; round <= 2; round++)
            {
                EngineHost.Run(2f);
                Peel(Lifted.transform.position);
                EngineHost.Run(1.5f);
                // The interstitial is closed after each win so the next round can begin.
                EngineHost.Click("InterstitialClose");
            }
            Assert.Equal(new[] { "failed", "finished", "finished" }, _log);
        }

        [Fact]
        public void AForcedCurlSwingsTheStickersParent()
        {
            EngineHost.Run(2f);
            Transform pivot = Lifted.transform.parent;
            var swing = new List<float>();

            // ForceStartCurl starts the swing without a peel; 100 single steps sample the pivot's
            // z angle.
            Lifted.ForceStartCurl();
            for (int i = 0; i < 100; i++)
            {
                EngineHost.Step();
                swing.Add(pivot.localEulerAngles.z);
            }

            // The swings about Z turn it back and forth from the 90.9 it was lifted to, and it stays a true rotation.
            Assert.True(swing.Max() > 95f && swing.Min() < 80f);
            // A quaternion dotted with itself gives its squared length, so 1 means the rotation is
            // still of unit length.
            Assert.Equal(1f, Quaternion.Dot(pivot.localRotation, pivot.localRotation), 3);
        }

        [Fact]
        public void StickersShowOnTheirShuffledSpotsAndOnlyAReachedTabOfAStillStickerPeels()
        {
            // Right after Start, exactly one sticker is in its lift animation. Its spot is read
            // from its parent, which carries it.
            Sticker lifting = _game.stickerInfos.Single(info => info.sticker.IsUnstickAnimActive).sticker;
            Assert.Equal(new[] { -3f, 0f, 3f }, _game.stickerInfos.Select(info => info.sticker == lifting ? lifting.transform.parent.position.y : info.sticker.transform.position.y).OrderBy(y => y));
            Assert.All(_game.stickerInfos, info => Assert.True(info.sticker.gameObject.activeSelf));

            EngineHost.Run(0.5f);
            // Half a second in, that sticker is still animating, so this peel must do nothing.
            Peel(lifting.transform.position);
            EngineHost.Run(2f);
            // (2, 1.5) is away from every tab at x 0, so this peel reaches none.
            Peel(new Vector3(2f, 1.5f));
            EngineHost.Run(1.5f);

            Assert.Empty(_log);
            Assert.Empty(_game.finalStickerParent.GetComponentsInChildren<Sticker>());
        }
    }
}
