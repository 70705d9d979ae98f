/*
 * Exercises Cup Stacking by tapping cups at their screen positions through the game camera. A
 * Stack is one tap to pick a cup and one tap on another to send it in, followed by time for the
 * move. The tests then read each cup's targetedParent, transform parent and material, and the log
 * of tutorial show, hide and finish events the constructor wires up. Stacking cups[i] into cups[i
 * + 1] in turn chains every cup into the last one.
 */
using System.Collections.Generic;
using System.Linq;
using Game.MiniGame.CupStacking;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Cup Stacking's rules: a tap picks a free cup, a tap on another sends the picked cup into it; ten cups in one win.</summary>
    public class CupStackingTests : EngineTestBase
    {
        private readonly MiniGameController _controller;
        /// <summary>
        /// Not readonly, because the replay test swaps in the cup game from the freshly booted
        /// scene.
        /// </summary>
        private CupStackingMiniGame _game;
        private readonly List<string> _log = new List<string>();

        public CupStackingTests()
        {
            _controller = ControllerFor(Boot.Scenes.CupStacking.Build, out _game);
            _controller.OnMiniGameFinished += g => _log.Add("finished");
            _controller.OnShowTutorialRequested += (type, at) => _log.Add("show " + type);
            _controller.OnHideTutorialRequested += () => _log.Add("hide");
            _controller.CreateLevel(_game.ID);
            _controller.StartLevel();
        }

        private void Tap(Cup cup)
        {
            Vector3 at = _game.gameCamera.cameraComponent.WorldToScreenPoint(cup.transform.position);
            // Fails early, naming the cup, if its center lies within 20 pixels of a side edge of
            // the screen.
            Assert.True(at.x > 20f && at.x < Screen.width - 20f, $"{cup.name} is off screen at x {at.x}");
            EngineHost.PointerDown(at);
            EngineHost.Step();
            EngineHost.PointerUp(at);
            EngineHost.Step();
        }

        private void Stack(Cup cup, Cup into)
        {
            Tap(cup);
            Tap(into);
            // Half a second lets the sent cup finish moving into its new parent.
            EngineHost.Run(0.5f);
        }

        [Fact]
        public void StackingEveryCupIntoOneWinsTheRoundOnce()
        {
            List<Cup> cups = _game.cups;
            for (int i = 0; i < 9; i++)
            {
                // Checked before each stack, so an early win shows up at the step that caused it.
                Assert.Empty(_log.FindAll(e => e == "finished"));
                Stack(cups[i], cups[i + 1]);
            }
            EngineHost.Run(1f);

            Assert.Single(_log, "finished");
            // Nine cups have a parent, and the tenth, cups[9], is the outer one.
            Assert.Equal(9, cups.Count(c => c.targetedParent != null));
            Assert.All(cups.Take(9), c => Assert.True(c.transform.IsChildOf(cups[9].transform)));
            // The last three log entries are the tutorial's tap hint, its hiding, then the finish.
            Assert.Equal(new[] { "show Tap", "hide", "finished" }, _log.Skip(_log.Count - 3));
        }

        [Fact]
        public void ARoundDealsOneMaterialAndTappingThePickedCupAgainKeepsItPickedUntilAnotherTakesIt()
        {
            List<Cup> cups = _game.cups;
            Material original = cups[0].OriginalMaterial;
            Assert.All(cups, c => Assert.Same(original, c.OriginalMaterial));
            // Only the first cup shows its table render, and the baby bed effect starts hidden.
            Assert.True(cups[0].tableRender.activeSelf);
            Assert.False(cups[1].babyBedEffect.activeSelf);

            Tap(cups[2]);
            Assert.Same(cups[2].OutlinedMaterial, cups[2].meshRenderer.sharedMaterial);
            // The second tap on the same cup puts its plain material back but does not send it
            // anywhere.
            Tap(cups[2]);
            Assert.Same(original, cups[2].meshRenderer.sharedMaterial);
            Assert.Null(cups[2].targetedParent);

            // cups[2] is still the picked cup, so this tap sends it into cups[5].
            Tap(cups[5]);
            EngineHost.Run(0.5f);
            Assert.Same(cups[5], cups[2].targetedParent);
            Assert.Same(cups[5].transform, cups[2].transform.parent);
            // A nested cup sits at its parent's origin, shrunk to 0.8, first in stack order and
            // with its collider off.
            Assert.Equal(Vector3.zero, cups[2].transform.localPosition);
            Assert.Equal(0.8f, cups[2].transform.localScale.x, 3);
            Assert.Equal(1, cups[2].stackOrder);
            Assert.False(cups[2].cupCollider.enabled);
        }

        [Fact]
        public void ACupPutBackPlainShowsTheCupsNestedInItPlainToo()
        {
            List<Cup> cups = _game.cups;
            // Nests cups[4] directly, without taps, and waits for it to settle.
            cups[5].AddToInteriorStack(cups[4]);
            EngineHost.Run(2f);

            // Close outlines the nested cup, and Open puts its original material back.
            cups[5].Close();
            Assert.Same(cups[4].OutlinedMaterial, cups[4].meshRenderer.sharedMaterial);
            cups[5].Open();
            Assert.Same(cups[4].OriginalMaterial, cups[4].meshRenderer.sharedMaterial);
        }

        [Fact]
        public void ATapOnAStackGoesToTheOuterCupWhichCarriesTheInnerOneOn()
        {
            List<Cup> cups = _game.cups;
            Stack(cups[0], cups[1]);
            // Tapping cups[1] now moves the whole pair: cups[0] stays its child while cups[1] goes
            // into cups[2].
            Stack(cups[1], cups[2]);

            Assert.Same(cups[2], cups[1].targetedParent);
            Assert.Same(cups[1].transform, cups[0].transform.parent);
            // Only the two sent cups have a parent set, and a three-cup stack does not win.
            Assert.Equal(2, cups.Count(c => c.targetedParent != null));
            Assert.Empty(_log.FindAll(e => e == "finished"));
        }

        [Fact]
        public void OnADeviceATouchOnTheTableDragsThePickedCup()
        {
            Application.isMobilePlatform = true;
            Camera camera = _game.gameCamera.cameraComponent;
            Cup cup = _game.cups[3];
            Vector3 at = camera.WorldToScreenPoint(cup.transform.position);
            EngineHost.Touch(0, at, TouchPhase.Began);
            EngineHost.Step();
            // A touch that begins and ends on cups[3] picks it.
            EngineHost.Touch(0, at, TouchPhase.Ended);
            EngineHost.Step();

            // A new touch at world (0, 3, 0), moved to (2, 3, 0), drags the picked cup sideways.
            EngineHost.Touch(0, camera.WorldToScreenPoint(new Vector3(0f, 3f, 0f)), TouchPhase.Began);
            EngineHost.Step();
            EngineHost.Touch(0, camera.WorldToScreenPoint(new Vector3(2f, 3f, 0f)), TouchPhase.Moved);
            EngineHost.Step();

            Assert.Contains("hide", _log);
            Assert.True(cup.transform.position.x > 1.5f);
            // The drag moves the cup past x 1.5 while keeping it on the table plane at y 0.
            Assert.Equal(0f, cup.transform.position.y, 3);
        }

        [Fact]
        public void TheLevelPlayedAgainStartsWithEveryCupFreeAndIsWonByTheSameStacking()
        {
            EngineHost.Reset(); // the boot scene in place of the constructor's
            // The booted scene has its own controller, so the game is found there and its own
            // finish event is logged.
            _game = BootGame(Boot.Scenes.CupStacking.Id).MiniGameController.miniGames.OfType<CupStackingMiniGame>().Single();
            _game.OnMiniGameFinished += g => _log.Add("finished");
            EngineHost.Run(0.2f);
            Assert.True(EngineHost.Click("Start"));

            for (int round = 1; round <= 2; round++)
            {
                // One frame lets the round's cups be set up before they are read.
                EngineHost.Step();
                List<Cup> cups = _game.cups;
                for (int i = 0; i < 9; i++) Stack(cups[i], cups[i + 1]);
                EngineHost.Run(1f);
                Assert.Equal(round, _log.Count);
                // Closing the interstitial begins the next round with every cup free again.
                EngineHost.Click("InterstitialClose");
            }
        }
    }
}
