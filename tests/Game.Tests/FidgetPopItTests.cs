/*
 * Tests Fidget Pop-It with taps on the bubbles found in the scene and clicks on the skip button.
 * The constructor initializes the pop-it UI with the controller, logs finishes and starts the
 * level. The first tap of a round only starts it, so counts of popped bubbles begin with the
 * second tap. The log shows whether the round was won and how often.
 */
using System.Collections.Generic;
using System.Linq;
using _FidgetPopItMiniGame.Scripts;
using _FidgetPopItMiniGame.Scripts.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Fidget Pop-It's rules: the first tap starts it, each bubble pops once, the last bubble or the skip button wins.</summary>
    public class FidgetPopItTests : EngineTestBase
    {
        private readonly FidgetPopItMiniGame _game;
        private readonly List<string> _log = new List<string>();

        public FidgetPopItTests()
        {
            var controller = ControllerFor(Boot.Scenes.FidgetPopIt.Build, out _game);
            // The UI is found even while inactive and is given the controller before the level
            // starts. The skip test clicks its button.
            UnityEngine.Object.FindObjectOfType<FidgetPopItUI>(true).Initialize(controller);
            controller.OnMiniGameFinished += g => _log.Add("finished");
            controller.CreateLevel(_game.ID);
            controller.StartLevel();
        }

        /// <summary>The bubbles in play: the level's copy of the pop-it, not the prefab.</summary>
        private static PopitItem[] Bubbles => Object.FindObjectsOfType<PopitItem>();

        private static void Tap(PopitItem bubble)
        {
            Vector2 screen = Camera.main.WorldToScreenPoint(bubble.transform.position);
            EngineHost.PointerDown(screen);
            EngineHost.Step();
            EngineHost.PointerUp(screen);
            EngineHost.Step();
        }

        [Fact]
        public void PoppingEveryBubbleWinsOnce()
        {
            // The starting tap pops nothing, and the rotation is read after it.
            Tap(Bubbles[0]);
            Quaternion before = Bubbles[0].transform.parent.rotation;
            foreach (PopitItem bubble in Bubbles) Tap(bubble);
            // A tap on an already popped bubble after the last pop, which must not repeat the
            // finish.
            Tap(Bubbles[0]);
            EngineHost.Run(1.5f);

            Assert.All(Bubbles, b => Assert.True(b.isPopped));
            // Winning turns the pop-it's parent away from where it was.
            Assert.NotEqual(before, Bubbles[0].transform.parent.rotation);
            Assert.Equal(new[] { "finished" }, _log);
        }

        [Fact]
        public void TheNextRoundWaitsForItsFirstTapAndIsWonByPoppingEveryBubbleAgain()
        {
            var controller = Object.FindObjectOfType<MiniGameController>();
            Quaternion start = Bubbles[0].transform.parent.rotation;
            for (int round = 1; round <= 2; round++)
            {
                // Each restart puts the pop-it back at its starting rotation.
                Assert.Equal(start, Bubbles[0].transform.parent.rotation);
                Tap(Bubbles[0]);
                Assert.False(Bubbles[0].isPopped);
                foreach (PopitItem bubble in Bubbles) Tap(bubble);
                EngineHost.Run(1.5f);
                Assert.Equal(round, _log.Count);

                // ClearLevel, CreateLevel and StartLevel, in that order, restart the round. The
                // Step lets the new bubbles appear before they are searched for.
                controller.ClearLevel();
                controller.CreateLevel(_game.ID);
                controller.StartLevel();
                EngineHost.Step();
            }
        }

        [Fact]
        public void TheFirstTapOnlyStartsAndAPoppedBubbleCountsOnce()
        {
            Tap(Bubbles[0]);
            Assert.False(Bubbles[0].isPopped);

            // Take(3) includes Bubbles[0], so three distinct bubbles pop and the repeat tap on
            // Bubbles[0] changes nothing.
            foreach (PopitItem bubble in Bubbles.Take(3)) Tap(bubble);
            Tap(Bubbles[0]);
            EngineHost.Run(2f);

            Assert.Empty(_log);
            // One bubble is left unpopped, four in all, so the round is not won.
            Assert.Equal(1, Bubbles.Count(b => !b.isPopped));
        }

        [Fact]
        public void APopPlaysItsSoundAndAfterTheFirstBubbleARandomClipFollows()
        {
            Tap(Bubbles[0]);
            // The first tap starts the round, and this one pops Bubbles[0].
            Tap(Bubbles[0]);
            AudioSource pop = Bubbles[0].popItItemAnim.GetComponent<AudioSource>();
            Assert.True(pop.isPlaying);
            Assert.False(_game.popitSoundSource.isPlaying);

            // After 1.6 s the game's own source plays one of its pop-it clips.
            EngineHost.Run(1.6f);

            Assert.True(_game.popitSoundSource.isPlaying);
            Assert.Contains(_game.popitSoundSource.clip, _game.popitSoundClips);
        }

        [Fact]
        public void SkipWinsOnceAndTheButtonStopsAnsweringAtTheFinish()
        {
            Assert.True(EngineHost.Click("Skip"));
            // Both clicks reach the button, yet the log shows a single finish.
            Assert.True(EngineHost.Click("Skip"));
            EngineHost.Run(1.5f);

            Assert.Equal(new[] { "finished" }, _log);
            // After the finish the button no longer takes clicks.
            Assert.False(EngineHost.Click("Skip"));
        }

        [Fact]
        public void TheLastTwoBubblesWearSkinsAndTheOthersNone()
        {
            // Lists which of a bubble's skins are active, in skin order.
            bool[] Shown(PopitItem bubble) => bubble.GetComponentInChildren<SkinSetter>().skins.Select(s => s.activeSelf).ToArray();

            // Bubbles[3] shows only its first skin, Bubbles[2] exactly one skin past the first,
            // and Bubbles[0] all of them.
            Assert.Equal(new[] { true, false, false, false }, Shown(Bubbles[3]));
            Assert.Equal(1, Shown(Bubbles[2]).Skip(1).Count(s => s));
            Assert.All(Shown(Bubbles[0]), Assert.True);
        }
    }
}
