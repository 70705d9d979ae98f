/*
 * Plays Beading under a bare controller, turning world positions into screen taps and drags
 * through the main camera. The tests go through the stages in order: wait for the bead box, tap a
 * box, let its beads pour into the cup, drag the syringe tip across a bead, then hold the heat gun
 * over the picture until its rings and then its strings melt. The fixed waits between stages are
 * what the next stage relies on. A tap before 2.1 s is ignored, and the heat gun is active only
 * 3.5 s after the syringe drag. One test boots the full game instead, to play two rounds in a row.
 */
using System.Collections.Generic;
using System.Linq;
using Game.MiniGame.Beading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Beading's stages: a tap picks a box once the bead box is in, its beads pour into the first finished box, the syringe
    /// dragged over them takes them up, and the heat gun held over the bead picture melts its rings, then its strings.
    /// </summary>
    public class BeadingTests : EngineTestBase
    {
        /// <summary>
        /// Not readonly because the replay test replaces it with the instance from the boot scene.
        /// </summary>
        private BeadingMiniGame _game;
        private readonly MiniGameController _controller;
        private readonly List<string> _log = new List<string>();

        public BeadingTests()
        {
            _controller = ControllerFor(Boot.Scenes.Beading.Build, out _game);
            _controller.OnMiniGameFinished += g => _log.Add("finished");
            _controller.CreateLevel(_game.ID);
            _controller.StartLevel();
        }

        private Transform FirstBoxes => _game.beadBox.beadFirstBoxParent;
        /// <summary>
        /// Looked up under beadTable on every access, so after a replay it finds the picture that
        /// is current then.
        /// </summary>
        private MeltedBeadBox Picture => _game.beadTable.GetComponentInChildren<MeltedBeadBox>();

        private static Vector3 Screen(Vector3 world) => Camera.main.WorldToScreenPoint(world);

        private static void Tap(Vector3 world)
        {
            EngineHost.PointerDown(Screen(world));
            EngineHost.Step();
            EngineHost.PointerUp(Screen(world));
            EngineHost.Step();
        }

        /// <summary>
        /// Presses at one point, holds it there for the given seconds, then releases at the same
        /// point.
        /// </summary>
        private static void Drag(Vector3 world, float seconds)
        {
            EngineHost.PointerDown(Screen(world));
            EngineHost.Run(seconds);
            EngineHost.PointerUp(Screen(world));
            EngineHost.Step();
        }

        /// <summary>
        /// Counts only the beads in the fall area's first child that are still on the Bead layer. A
        /// count below 12 is how the syringe's take-up shows.
        /// </summary>
        private Bead[] BeadsInCup() =>
            _game.beadBox.beadFallArea.GetChild(0).GetComponentsInChildren<Bead>().Where(b => b.gameObject.layer == Layers.Bead).ToArray();

        /// <summary>Picks the last colour's box and waits until its beads lie in the first finished box and the syringe stage is on.</summary>
        private void PickABoxAndPourItsBeads()
        {
            EngineHost.Run(2.1f);
            // Child 2 is the last colour's box.
            Tap(FirstBoxes.GetChild(2).position);
            // Five seconds let the beads settle in the cup and the syringe stage begin.
            EngineHost.Run(5f);
        }

        /// <summary>Drags the syringe so that its tip runs over a bead in the cup and on past it.</summary>
        private void SuckUpABead()
        {
            // The offset from the cup-tip point to the syringe's own position. Adding it to a
            // bead's position gives where the syringe must be for its tip to lie over that bead.
            Vector3 tipOffset = _game.syringe.transform.position - _game.syringe.insideCup.position;
            Vector3 overBead = BeadsInCup()[0].transform.position + tipOffset;
            // Aims 0.3 units past the bead along the direction of travel, so the tip crosses the
            // bead rather than stopping short of it.
            Drag(overBead + (overBead - _game.syringe.transform.position).normalized * 0.3f, 3f);
        }

        [Fact]
        public void TheBoxIsOpenedTheBeadsAreTakenUpAndTheMeltedPictureWins()
        {
            PickABoxAndPourItsBeads();
            Assert.Equal(12, BeadsInCup().Length);

            SuckUpABead();
            Assert.True(BeadsInCup().Length < 12);
            EngineHost.Run(3.5f);
            Assert.True(_game.heatGun.gameObject.activeInHierarchy);

            // Holds one unit above the table's centre. After 8 s the melt particle shows but the
            // game has not finished yet, and the win comes within 1.5 s more.
            Drag(_game.beadTable.position + Vector3.up, 8f);
            Assert.True(Picture.meltParticle.activeSelf);
            Assert.Empty(_log);
            EngineHost.Run(1.5f);

            Assert.Equal(new[] { "finished" }, _log);
        }

        [Fact]
        public void OnlyOneBoxIsPickedAndOnlyOnceTheBeadBoxIsIn()
        {
            // A tap before the bead box is in does nothing: all three boxes are still there after
            // 2.1 s.
            Tap(FirstBoxes.GetChild(1).position);
            EngineHost.Run(2.1f);
            Assert.Equal(3, FirstBoxes.childCount);

            Transform picked = FirstBoxes.GetChild(2);
            Tap(picked.position);
            // After child 2 is picked, a tap on another box is ignored. Two boxes remain, and the
            // picked one is among them at index 1.
            Tap(FirstBoxes.GetChild(1).position);
            EngineHost.Run(1.5f);

            Assert.Equal(2, FirstBoxes.childCount);
            Assert.Same(picked, FirstBoxes.GetChild(1));
        }

        [Fact]
        public void TheSyringeMovesOnlyWhileDraggedAndTheHeatGunMeltsTheRingsBeforeTheStrings()
        {
            PickABoxAndPourItsBeads();
            Vector3 syringeAt = _game.syringe.transform.position;
            // Without a drag, the syringe stays where it was for a full second.
            EngineHost.Run(1f);
            Assert.Equal(syringeAt, _game.syringe.transform.position);

            SuckUpABead();
            EngineHost.Run(3.5f);
            // Six seconds of heat melt the halo ring but not string1, and the melt particle is not
            // on yet, which shows the rings melt before the strings.
            Drag(_game.beadTable.position + Vector3.up, 6f);

            Assert.True(Picture.haloRing1.IsMeltedEnough);
            Assert.True(Picture.isHaloRingMolten);
            Assert.False(Picture.string1.IsMeltedEnough);
            Assert.False(Picture.meltParticle.activeSelf);
        }

        [Fact]
        public void APictureBeadKeepsItsRodsColourAndARecolouredPlacedBeadIsUnsquashed()
        {
            Bead bead = Picture.haloRing1;
            Assert.Equal(Color.white, bead.beadRodRenderer.sharedMaterial.color);

            // Placing with false and then recolouring leaves the deformer at unit scale and
            // IsPlaced false.
            bead.PutToTable(bead.transform.position + Vector3.up, false);
            bead.SetColor(Color.red, 1);
            Assert.Equal(Vector3.one, bead.scaleDeformerTransform.localScale);
            Assert.False(bead.IsPlaced);
        }

        [Fact]
        public void TheLevelPlayedAgainStartsAfreshAndIsWonByTheSamePlay()
        {
            EngineHost.Reset(); // the boot scene in place of the constructor's
            _game = BootGame(Boot.Scenes.Beading.Id).MiniGameController.miniGames.OfType<BeadingMiniGame>().Single();
            _game.OnMiniGameFinished += g => _log.Add("finished");
            EngineHost.Run(0.2f);
            Assert.True(EngineHost.Click("Start"));

            // Only finished is logged here, so the count equals the round number. Six seconds of
            // heat plus 3.5 s complete the melt each round.
            for (int round = 1; round <= 2; round++)
            {
                PickABoxAndPourItsBeads();
                Assert.Equal(12, BeadsInCup().Length);
                SuckUpABead();
                EngineHost.Run(3.5f);
                Drag(_game.beadTable.position + Vector3.up, 6f);
                Assert.False(Picture.string1.IsMeltedEnough);
                EngineHost.Run(3.5f);
                Assert.Equal(round, _log.Count);
                EngineHost.Click("InterstitialClose");
                EngineHost.Run(0.1f);
            }
        }
    }
}
