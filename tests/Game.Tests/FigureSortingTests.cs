/*
 * Plays the Figure Sorting mini-game through simulated taps on its three sticks, then checks where
 * the figures stand, which events fire and when the level finishes. The constructor builds the
 * level and subscribes its handlers before creating and starting it. It then runs 0.1 s so that
 * each test begins on a settled scene. Stick and Counts read the scene through hierarchy names and
 * x positions, and Tap projects a stick to the screen. Move therefore acts as a player would: tap
 * the source, tap the target, then wait for the figure to travel. A second class boots the whole
 * game and wins two rounds in a row with the same four taps.
 */
using System.Collections.Generic;
using System.Linq;
using Game.MiniGame.FigureSorting;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Figure Sorting's rules: a tap on a stick, then on another, sends the first one's top figure over; both figures on the middle stick win.</summary>
    public class FigureSortingTests : EngineTestBase
    {
        /// <summary>
        /// Created in the constructor and held so that every test in this class works on the same
        /// level.
        /// </summary>
        private readonly MiniGameController _controller;
        private readonly FigureSortingMiniGame _game;
        /// <summary>
        /// Both the controller's finish and the global stick-done event append here, so tests can
        /// assert on order and on counts from a single list.
        /// </summary>
        private readonly List<string> _log = new List<string>();

        public FigureSortingTests()
        {
            // The controller must exist before the handlers below subscribe, or a finish raised
            // early would never reach _log.
            _controller = ControllerFor(Boot.Scenes.FigureSorting.Build, out _game);
            _controller.OnMiniGameFinished += g => _log.Add("finished");
            _controller.CreateLevel(_game.ID);
            _controller.StartLevel();
            // Stick-done arrives through the global EventManager rather than the controller, so it
            // is picked out by name and every other event is ignored.
            EventManager.instance.OnEventTriggered += (name, value) => { if (name == Events.MINIGAME_STICK_DONE) _log.Add("stick done"); };
            // Gives the level's start-up frames time to run before any test taps.
            EngineHost.Run(0.1f);
        }

        /// <summary>
        /// Sticks are found by index under a child named "Sticks", so a renamed child makes Find
        /// return null and the lookup fails.
        /// </summary>
        private Transform Stick(int i) => _game.allCubeController.transform.Find("Sticks").GetChild(i);

        /// <summary>
        /// Stick x positions are what Counts compares figures against: a figure counts only when
        /// its parent is "Ground(Clone)" and its x lies within 0.01 of a stick.
        /// </summary>
        private float[] FigureXOnSticks() => Enumerable.Range(0, 3).Select(i => Stick(i).position.x).ToArray();

        /// <summary>How many figures stand at each stick's x.</summary>
        private int[] Counts() => FigureXOnSticks()
            .Select(x => Object.FindObjectsOfType<DragObject>().Count(f => f.transform.parent.name == "Ground(Clone)" && Mathf.Abs(f.transform.position.x - x) < 0.01f))
            .ToArray();

        private void Tap(int stick)
        {
            // Press and release fall on the same screen point with a frame after each, so the game
            // sees them as separate input frames.
            Vector3 screen = Camera.main.WorldToScreenPoint(Stick(stick).position);
            EngineHost.PointerDown(screen);
            EngineHost.Step();
            EngineHost.PointerUp(screen);
            EngineHost.Step();
        }

        private void Move(int from, int to)
        {
            Tap(from);
            Tap(to);
            // 0.5 s covers the figure's travel; counts taken earlier would miss a figure still in
            // flight, since it would not yet be within 0.01 of any stick.
            EngineHost.Run(0.5f);
        }

        [Fact]
        public void BothFiguresOnTheMiddleStickWin()
        {
            // The starting layout has one figure on each outer stick and an empty middle.
            Assert.Equal(new[] { 1, 0, 1 }, Counts());

            Move(0, 1);
            Assert.Equal(new[] { 0, 1, 1 }, Counts());
            Move(2, 1);
            Assert.Equal(new[] { 0, 2, 0 }, Counts());
            // The win is not raised the moment the second figure lands; it only appears after the
            // further second of running below.
            Assert.DoesNotContain("finished", _log);
            EngineHost.Run(1f);

            Assert.Equal("finished", _log.Last());
            // Exactly one finish shows that the win is not raised again on later frames.
            Assert.Single(_log, e => e == "finished");
            // Each mouse down on a stick is a second tap for both stacked figures and the toy one.
            Assert.Equal(4 * 3, _log.Count(e => e == "stick done"));
            // Once the level is won, no figure on the ground still has its collider enabled.
            Assert.False(Object.FindObjectsOfType<DragObject>().Where(f => f.transform.parent.name == "Ground(Clone)").Any(f => f.GetComponent<Collider>().enabled));
        }

        [Fact]
        public void BothFiguresOnAnOuterStickDoNotWin()
        {
            // This gathers both figures on an outer stick; 2 s later there is still no finish,
            // because only the middle stick wins.
            Move(0, 2);
            EngineHost.Run(2f);

            Assert.Equal(new[] { 0, 0, 2 }, Counts());
            Assert.DoesNotContain("finished", _log);
        }

        [Fact]
        public void AfterAnEmptyStickTheNextTappedOneIsChosenAndTheSameStickTwiceSendsNothing()
        {
            // A tap on the empty middle stick does not become the source, so the tap on stick 2 is
            // taken as the source instead; nothing moves until stick 1 is tapped as the target.
            Tap(1);
            Tap(2);
            EngineHost.Run(0.5f);
            Assert.Equal(new[] { 1, 0, 1 }, Counts());
            Tap(1);
            EngineHost.Run(0.5f);
            Assert.Equal(new[] { 1, 1, 0 }, Counts());

            Tap(0);
            // Two taps on stick 0 move nothing, yet stick 0 remains the source: the next tap on
            // stick 1 sends its figure there.
            Tap(0);
            EngineHost.Run(0.5f);
            Assert.Equal(new[] { 1, 1, 0 }, Counts());
            Tap(1);
            // 1.5 s covers both the move and the delayed finish.
            EngineHost.Run(1.5f);
            Assert.Equal(new[] { 0, 2, 0 }, Counts());
            Assert.Contains("finished", _log);
        }

        [Fact]
        public void AFigurePressedAndLetGoIsBackOnItsStick()
        {
            // Takes the first figure under allCubeController's first child; the final assert shows
            // that it rests on stick 0.
            DragObject toy = _game.allCubeController.transform.GetChild(0).GetComponentInChildren<DragObject>();
            Vector3 screen = Camera.main.WorldToScreenPoint(toy.transform.position);
            EngineHost.PointerDown(screen);
            EngineHost.Step();
            // While held, currentStick is -1, meaning the figure belongs to no stick.
            Assert.Equal(-1, toy.currentStick);

            EngineHost.PointerUp(screen);
            EngineHost.Run(0.5f);
            // Released at the same spot, the figure is back on stick 0 within 0.5 s.
            Assert.Equal(0, toy.currentStick);
        }
    }

    /// <summary>Figure Sorting from the boot scene: the next round lays its figures afresh.</summary>
    public class FigureSortingFromTheStartTests : EngineTestBase
    {
        [Fact]
        public void TheNextRoundIsWonByTheSameMoves()
        {
            // Boots the full game with Figure Sorting as the mini-game to play.
            GameManager gameManager = BootGame(Boot.Scenes.FigureSorting.Id);
            var game = gameManager.MiniGameController.miniGames.OfType<FigureSortingMiniGame>().Single();
            int finished = 0;
            // The counter keeps growing across rounds, so round n expects n wins in total.
            gameManager.MiniGameController.OnMiniGameFinished += g => finished++;
            EngineHost.Run(0.2f);
            EngineHost.Click("Start");

            for (int round = 1; round <= 2; round++)
            {
                // The taps are 0 then 1, and 2 then 1: the same two moves that win above. The 0.5
                // s before each press lets the previous move finish and lets a new round's figures
                // be laid out before a tap lands.
                foreach (int stick in new[] { 0, 1, 2, 1 })
                {
                    EngineHost.Run(0.5f);
                    Vector2 screen = Camera.main.WorldToScreenPoint(game.allCubeController.transform.Find("Sticks").GetChild(stick).position);
                    EngineHost.PointerDown(screen);
                    EngineHost.Step();
                    // No Step follows the release here; the Run at the top of the loop, or the 1.5
                    // s below, supplies those frames.
                    EngineHost.PointerUp(screen);
                }
                EngineHost.Run(1.5f);
                Assert.Equal(round, finished);
                // Closing the interstitial is what moves play on to the next round.
                EngineHost.Click("InterstitialClose");
            }
        }
    }
}
