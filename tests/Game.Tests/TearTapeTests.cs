/*
 * Plays the Tear Tape mini game through the test host by turning each tape's world position into a
 * screen tap. It checks the game's events, box order and animations against its rules. The first
 * fixture builds a fresh scene per test and subscribes to the controller's and game's events
 * before the level is created and started. It logs each event as text, so tests can compare the
 * exact order. A second fixture boots the whole game from its boot scene and plays two rounds in a
 * row.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Game.MiniGame;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Tear Tape's rules: each box's tapes are torn in order by taps; a wrong tape starts over from the first box; the last box wins.</summary>
    public class TearTapeTests : EngineTestBase
    {
        private readonly TearTapeMiniGame _game;
        /// <summary>
        /// Event text in the order raised; tests compare the whole list or slices of it.
        /// </summary>
        private readonly List<string> _log = new List<string>();

        public TearTapeTests()
        {
            var controller = ControllerFor(Boot.Scenes.TearTape.Build, out _game);
            // Handlers are attached before CreateLevel and StartLevel so no event raised during
            // setup is missed. The Step then runs the first frame.
            controller.OnMiniGameFinished += g => _log.Add("finished");
            _game.OnTape += (current, total) => _log.Add($"tape {current}/{total}");
            _game.OnFirstTapePos += position => _log.Add("first tape");
            controller.CreateLevel(_game.ID);
            controller.StartLevel();
            EngineHost.Step();
        }

        /// <summary>
        /// Presses, steps so the press lands on its own frame, releases, then waits 0.6 s for the
        /// tear to finish before the next tap. A 0.5 s unroll completes within that wait, as tested
        /// below.
        /// </summary>
        private void Tap(int box, int tape)
        {
            Vector2 screen = Camera.main.WorldToScreenPoint(_game.Boxes[box].Tapes[tape].transform.position);
            EngineHost.PointerDown(screen);
            EngineHost.Step();
            EngineHost.PointerUp(screen);
            EngineHost.Run(0.6f);
        }

        private void TearBox(int box)
        {
            // Every box here has three tapes, torn in index order.
            for (int tape = 0; tape < 3; tape++)
                Tap(box, tape);
        }

        [Fact]
        public void TearingEveryBoxInOrderWinsAfterAShortFlightUp()
        {
            TearBox(0);
            Assert.True(_game.Boxes[1].gameObject.activeSelf);
            TearBox(1);

            // A box's first tape raises its tape event and then first tape; the later tapes raise
            // only tape events.
            Assert.Equal(new[] { "tape 0/3", "first tape", "tape 1/3", "tape 2/3" }, _log.GetRange(0, 4));
            // 4 s covers the box's flight up and the finish.
            EngineHost.Run(4f);

            Assert.Equal("BoxComplete", _game.soundManager.audioSource.clip.name);
            Assert.Equal("finished", _log[^1]);
            // Nine entries: four per box (three tape events and one first tape) for two boxes,
            // plus finished.
            Assert.Equal(9, _log.Count);
        }

        [Fact]
        public void AWrongTapeStartsOverFromTheFirstBoxAndItsFirstTape()
        {
            TearBox(0);
            Tap(1, 0);
            // Skipping tape 1 of box 1 is a wrong tape. Box 1 hides again and box 0 goes back to
            // its first tape.
            Tap(1, 2);

            Assert.False(_game.Boxes[1].gameObject.activeSelf);
            Assert.Equal(0, _game.Boxes[0].CurrentIndex);

            _log.Clear();
            // An out-of-order tap on box 0 logs nothing; tape 0 then starts the box again.
            Tap(0, 1);
            Tap(0, 0);
            Assert.Equal(new[] { "tape 0/3", "first tape" }, _log);
        }

        [Fact]
        public void ABoxCallsBackOnceItsTapesAreCleared()
        {
            // Registers the callback checked below. It runs after the third tape's events.
            _game.Boxes[0].Initialize(0f, () => _log.Add("box cleared"));
            TearBox(0);

            Assert.Equal(new[] { "tape 0/3", "first tape", "tape 1/3", "tape 2/3", "box cleared" }, _log);
        }

        [Fact]
        public void ATapeCallsBackWithEveryPointsUnrollPositionsAndOnceUnrolled()
        {
            Tape tape = _game.Boxes[0].Tapes[1];
            // Gets the private unroll point list by reflection, the same list object the tape
            // fills.
            var positions = (List<Vector3>)typeof(Tape).GetField("_unrollPositions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tape);
            EngineHost.Run(0.5f);
            Vector3[] atCallback = null;
            // The callback copies the list at the moment it runs.
            tape.Initialize(1, false, 0f, () => atCallback = positions.ToArray());
            EngineHost.Run(0.5f);

            // 12 points, each sampled at 6 angles at its own place on the spline (a turn about x leaves its offset along x).
            Assert.Equal(72, atCallback.Length);
            Assert.Equal(12, atCallback.Distinct().Count());

            var unrolled = new List<Tape.TapeStatus>();
            // Unroll over 0.5 s: no callback by 0.4 s, then exactly one, with status Unrolled, by
            // 0.6 s.
            tape.Unroll(0.5f, () => unrolled.Add(tape.Status));
            EngineHost.Run(0.4f);
            Assert.Empty(unrolled);
            EngineHost.Run(0.2f);
            Assert.Equal(new[] { Tape.TapeStatus.Unrolled }, unrolled);
        }

        [Fact]
        public void ATornTapeCannotBeTornAgainAndEachTearSpeedsTheBoxUp()
        {
            Tap(0, 0);
            // The second tap hits a torn tape, so the index stays 1 and nothing more is logged.
            // The one counted tear leaves the animator at speed 2.
            Tap(0, 0);

            Assert.Equal(1, _game.Boxes[0].CurrentIndex);
            Assert.Equal(2f, _game.Boxes[0].BoxAnimator.speed);
            Assert.Equal(new[] { "tape 0/3", "first tape" }, _log);
        }
    }

    /// <summary>Tear Tape from the boot scene, played two rounds in a row.</summary>
    public class TearTapeFromTheStartTests : EngineTestBase
    {
        [Fact]
        public void TheNextRoundStartsWhereTheFirstDidAndIsWonTheSameWay()
        {
            // Boots the whole game at the Tear Tape scene and finds its single Tear Tape instance.
            GameManager gameManager = BootGame(Boot.Scenes.TearTape.Id);
            var game = gameManager.MiniGameController.miniGames.OfType<TearTapeMiniGame>().Single();
            int finished = 0;
            var cameraAtStart = new List<Vector3>();
            gameManager.MiniGameController.OnMiniGameFinished += g => finished++;
            // Records the camera position each time a round starts, so the rounds can be compared.
            gameManager.MiniGameController.OnMiniGameStarted += g => cameraAtStart.Add(game.miniGameCamera.transform.position);
            EngineHost.Run(0.2f);
            Lanbenex.MarketingSDK.Core.MarketingSDK.Ads.SetInterstitialCooldown(1000f);
            // Only the first round needs the Start click. The second round starts on its own after
            // the first finishes, which the round 2 camera check relies on.
            EngineHost.Click("Start");
            EngineHost.Step();

            for (int round = 1; round <= 2; round++)
            {
                Assert.Equal(cameraAtStart[0], cameraAtStart[round - 1]);
                Assert.False(game.Boxes[1].gameObject.activeSelf);
                foreach (Box box in game.Boxes)
                    foreach (Tape tape in box.Tapes)
                    {
                        Vector2 screen = Camera.main.WorldToScreenPoint(tape.transform.position);
                        EngineHost.PointerDown(screen);
                        EngineHost.Step();
                        EngineHost.PointerUp(screen);
                        EngineHost.Run(0.6f);
                    }
                EngineHost.Run(4f);
                // finished counts completed rounds, so after each round it equals the round
                // number.
                Assert.Equal(round, finished);
            }
        }
    }
}
