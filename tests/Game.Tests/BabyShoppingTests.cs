/*
 * Builds the Baby Shopping scene under a bare controller and plays it by tapping letter keys at
 * their screen positions, then reads back the letters lit on the monitor. Words are typed in the
 * order of _game.words. Each right submission scans one item and raises OnItemLanded, and after
 * the last word the controller reports finished. The fixed waits between words cover the scan and
 * the arrival of the next customer, because keys pressed before then are ignored. One test
 * discards the constructor's scene and boots the full game to check that a replayed level starts
 * with an empty scan zone.
 */
using System.Collections.Generic;
using System.Linq;
using Game.MiniGame.BabyShopping;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Baby Shopping's rules: each word is typed on the shuffled keys and submitted; the right word scans the item, the last one wins.</summary>
    public class BabyShoppingTests : EngineTestBase
    {
        /// <summary>
        /// Not readonly because the replay test swaps in the instance from the boot scene.
        /// </summary>
        private BabyShoppingMiniGame _game;
        private readonly MiniGameController _controller;
        private readonly List<string> _log = new List<string>();

        public BabyShoppingTests()
        {
            _controller = ControllerFor(Boot.Scenes.BabyShopping.Build, out _game);
            _controller.OnMiniGameFinished += g => _log.Add("finished");
            _game.OnItemLanded += word => _log.Add("landed " + word);
            _controller.CreateLevel(_game.ID);
            _controller.StartLevel();
            // Waiting 1.1 s lets the first customer and word arrive before any test types.
            EngineHost.Run(1.1f);
        }

        /// <summary>
        /// Converts the world position through the main camera so the tap goes through the same
        /// screen input a player's touch would. Down and up each get their own frame.
        /// </summary>
        private static void Tap(Transform target)
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(target.position);
            EngineHost.PointerDown(screen);
            EngineHost.Step();
            EngineHost.PointerUp(screen);
            EngineHost.Step();
        }

        private void Type(string word)
        {
            // Taps the first button whose ContainingChar matches, so a repeated letter taps the
            // same key twice. First throws if that letter was not dealt onto the keyboard.
            foreach (char c in word) Tap(_game.keyboard.buttons.First(b => b.ContainingChar == c).transform);
            Tap(_game.keyboard.submitButton.transform);
        }

        /// <summary>
        /// Joins the text of the monitor letters whose pressed parent is active, in the monitor's
        /// order. The result is the word typed so far, or "" when the screen is clear.
        /// </summary>
        private string Screen() => string.Concat(_game.monitor.lettersOnScreen.Where(l => l.pressedLetterParent.activeSelf).Select(l => l.holderLetter.text));

        [Fact]
        public void TypingEachWordScansItsItemAndTheLastOneWins()
        {
            foreach (string word in _game.words)
            {
                Assert.Equal(word, _game.monitor.targetText.text);
                Type(word);
                Assert.Equal(word, Screen());
                // 2.7 s covers the item's scan and the next customer's arrival, so the next word's
                // target text is already in place when the loop checks it.
                EngineHost.Run(2.7f);
            }

            // The items land in the order milk, toy, bib, and finished follows only after the last
            // one.
            Assert.Equal(new[] { "landed milk", "landed toy", "landed bib", "finished" }, _log);
            Assert.Equal(_game.words, _game.scanZone.GetComponentsInChildren<BabyShoppingItem>().Select(i => i.icon.text));
        }

        [Fact]
        public void EachWordDealsItsLettersAndTheMonitorShowsItsItemsPrice()
        {
            BabyShoppingItem target = _game.itemPositions[0].GetComponentInChildren<BabyShoppingItem>();
            Assert.Equal("milk", target.icon.text);
            Assert.Equal(4, _game.itemPositions.Count(p => p.childCount > 0));
            // The cost is one of four fixed prices, and the monitor shows it in US currency
            // format; for example, 200 appears as "$200.00".
            Assert.Contains(target.cost, new[] { 100f, 200f, 300f, 400f });
            Assert.Equal(target.cost.ToString("C", System.Globalization.CultureInfo.GetCultureInfo("en-US")), _game.monitor.totalCostText.text);
            Assert.All("milk", c => Assert.Contains(_game.keyboard.buttons, b => b.ContainingChar == c));
        }

        [Fact]
        public void AWrongWordLocksTheKeysWhileItShowsThenClearsTheScreenAndDealsAgain()
        {
            Type("mil");
            // After the wrong word "mil" is submitted, a key tapped while it is still shown adds
            // nothing, so the screen keeps its three letters.
            Tap(_game.keyboard.buttons[0].transform);
            Assert.Equal(3, Screen().Length);

            // Within 1.1 s the screen clears, the target stays "milk" and nothing has been
            // scanned.
            EngineHost.Run(1.1f);
            Assert.Equal("", Screen());
            Assert.Equal("milk", _game.monitor.targetText.text);
            Assert.Empty(_game.scanZone.GetComponentsInChildren<BabyShoppingItem>());

            Type("milk");
            EngineHost.Run(1.6f);
            Assert.Equal("toy", _game.monitor.targetText.text);
            Assert.Equal(new[] { "landed milk" }, _log);
        }

        [Fact]
        public void TheKeysAreLockedWhileARightWordIsScannedAndUntilTheNextCustomerArrives()
        {
            Type("milk");
            // A second submit while milk is being scanned is ignored: only one landing is logged.
            Tap(_game.keyboard.submitButton.transform);
            EngineHost.Run(1.6f);
            Assert.Equal("toy", _game.monitor.targetText.text);
            Assert.Equal(new[] { "landed milk" }, _log);

            // The keys stay locked until the next customer arrives. A 't' tapped now leaves the
            // screen empty, while "toy" typed a second later shows.
            Tap(_game.keyboard.buttons.First(b => b.ContainingChar == 't').transform);
            Assert.Equal("", Screen());
            EngineHost.Run(1f);
            Type("toy");
            Assert.Equal("toy", Screen());
        }

        [Fact]
        public void TheLevelPlayedAgainStartsWithAnEmptyScanZoneAndIsWonByTheSameTyping()
        {
            EngineHost.Reset(); // the boot scene in place of the constructor's
            _game = BootGame(Boot.Scenes.BabyShopping.Id).MiniGameController.miniGames.OfType<BabyShoppingMiniGame>().Single();
            _game.OnMiniGameFinished += g => _log.Add("finished");
            EngineHost.Run(0.2f);
            Assert.True(EngineHost.Click("Start"));

            // Each round must begin with an empty scan zone, and the finished count rises by
            // exactly one per round. Closing the interstitial leads into the next round.
            for (int round = 1; round <= 2; round++)
            {
                EngineHost.Run(1.1f);
                Assert.Empty(_game.scanZone.GetComponentsInChildren<BabyShoppingItem>());
                foreach (string word in _game.words)
                {
                    Type(word);
                    EngineHost.Run(2.7f);
                }
                Assert.Equal(round, _log.Count(e => e == "finished"));
                EngineHost.Click("InterstitialClose");
            }
        }
    }
}
