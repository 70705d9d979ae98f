/*
 * Plays Jigsaw Puzzle by tapping cards through the mini-game's own camera. It checks swaps,
 * selection, the correct-count event, tutorial requests and the finish. The constructor records
 * tutorial show and hide, correct counts and the finish into _log before the level is created, so
 * the start-up entries are captured too. Cards is queried again on every use, because selecting a
 * card replaces it with a helper object. A second class boots the game and checks that the
 * gameplay panel's tap hint lasts until the first press.
 */
using System.Collections.Generic;
using System.Linq;
using Game.MiniGame.JigsawPuzzle;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jigsaw Puzzle's rules: a tap picks a card, a tap on another swaps them; every card in its place wins.</summary>
    public class JigsawPuzzleTests : EngineTestBase
    {
        private readonly JigsawPuzzleMiniGame _game;
        /// <summary>
        /// The first entries follow start-up order: the tap tutorial, then the first correct count,
        /// then the hide caused by the first pick.
        /// </summary>
        private readonly List<string> _log = new List<string>();

        public JigsawPuzzleTests()
        {
            var controller = ControllerFor(Boot.Scenes.JigsawPuzzle.Build, out _game);
            controller.OnMiniGameFinished += g => _log.Add("finished");
            controller.OnShowTutorialRequested += (type, at) => _log.Add("tutorial " + type);
            controller.OnHideTutorialRequested += () => _log.Add("tutorial hidden");
            _game.UpdateCorrectCount += n => _log.Add("correct " + n);
            controller.CreateLevel(_game.ID);
            controller.StartLevel();
        }

        /// <summary>
        /// Re-read on every use so that destroyed or replaced cards drop out.
        /// </summary>
        private GameCard[] Cards => _game.Container.GetComponentsInChildren<GameCard>();

        /// <summary>
        /// Positions are compared as Vector2, so a difference in z is ignored; Single throws unless
        /// exactly one card stands on that spot.
        /// </summary>
        private GameCard CardAt(Vector3 position) => Cards.Single(c => (Vector2)c.GetPosition() == (Vector2)position);

        private void Tap(GameCard card)
        {
            // Projects through miniGameCamera rather than Camera.main, since that camera is the
            // one used to reach the cards.
            Vector2 screen = _game.miniGameCamera.WorldToScreenPoint(card.GetPosition());
            EngineHost.PointerDown(screen);
            EngineHost.Step();
            EngineHost.PointerUp(screen);
            EngineHost.Step();
        }

        private void Swap(GameCard a, GameCard b)
        {
            Tap(a);
            Tap(b);
            // 0.5 s lets the swap finish before the next pick.
            EngineHost.Run(0.5f);
        }

        [Fact]
        public void SwappingEveryCardIntoItsPlaceWins()
        {
            // The array is taken once; each card not yet in place is swapped with whichever card
            // currently stands on its target.
            foreach (GameCard card in Cards)
                if (!card.IsOnCorrectPosition)
                    Swap(card, CardAt(card.TargetPosition));
            EngineHost.Run(1.5f);

            Assert.All(Cards, c => Assert.True(c.IsOnCorrectPosition));
            Assert.Equal("tutorial Tap", _log[0]);
            Assert.Equal("tutorial hidden", _log[2]);
            // The last two entries must be a correct count of 8 and then the finish.
            Assert.Equal(new[] { "correct 8", "finished" }, _log.Skip(_log.Count - 2));
        }

        [Fact]
        public void PuttingTheNumbersInOrderWins()
        {
            // Slots are sorted top row first (largest y), then left to right, and the card
            // numbered n is sent to slot n.
            Vector3[] slots = Cards.Select(c => c.GetPosition()).OrderByDescending(p => p.y).ThenBy(p => p.x).ToArray();
            // The layout must start unsolved, or the test would pass without a single swap.
            Assert.Contains(Cards, c => !c.IsOnCorrectPosition);
            for (int n = 0; n < slots.Length; n++)
            {
                GameCard card = Cards.Single(c => c.GetComponentInChildren<TextMeshPro>().text == n.ToString());
                if (card.GetPosition() != slots[n])
                    Swap(card, CardAt(slots[n]));
            }
            EngineHost.Run(1.5f);

            Assert.Equal("finished", _log[^1]);
        }

        [Fact]
        public void TheCardsFillEverySlotAndCardZeroStartsInItsPlace()
        {
            GameCard[] cards = Cards;

            // Eight distinct positions that match the set of targets show the cards form a
            // permutation of the slots.
            Assert.Equal(8, cards.Select(c => c.GetPosition()).Distinct().Count());
            Assert.Equal(cards.Select(c => c.TargetPosition).OrderBy(p => p.x).ThenBy(p => p.y), cards.Select(c => c.GetPosition()).OrderBy(p => p.x).ThenBy(p => p.y));
            Assert.True(cards.Single(c => c.GetComponentInChildren<TextMeshPro>().text == "0").IsOnCorrectPosition);
            // The second log entry is the initial correct count reported at start.
            Assert.Equal("correct " + cards.Count(c => c.IsOnCorrectPosition), _log[1]);
        }

        [Fact]
        public void ASecondTapOnThePickedCardPutsItBackAndAnotherCardSwaps()
        {
            GameCard a = Cards.First(c => !c.IsOnCorrectPosition), b = CardAt(a.TargetPosition);
            Vector3 aStart = a.GetPosition(), bStart = b.GetPosition();

            Tap(a);
            Assert.True(a.IsSelected);
            // A second tap on the selected card deselects it, and 0.5 s later it is back where it
            // started.
            Tap(a);
            EngineHost.Run(0.5f);
            Assert.False(a.IsSelected);
            Assert.Equal(aStart, a.GetPosition());

            Swap(a, b);
            Assert.Equal(bStart, a.GetPosition());
            Assert.Equal(aStart, b.GetPosition());
            Assert.True(a.IsOnCorrectPosition);
        }

        [Fact]
        public void ASelectedCardIsReplacedByAHelperOfItsColourTargetedAtItsPlace()
        {
            GameCard card = Cards[3];
            Vector3 at = card.GetPosition();
            Color colour = card.GetComponent<SpriteRenderer>().color;

            // Select returns the helper; one frame later the original is destroyed, so Unity's
            // overloaded equality reports it as null.
            GameCard helper = card.Select();
            EngineHost.Step();

            Assert.True(card == null);
            Assert.Equal("Helper", helper.name);
            Assert.Equal(at, helper.GetPosition());
            Assert.Equal(at, helper.TargetPosition);
            Assert.Equal(colour, helper.GetComponent<SpriteRenderer>().color);
        }
    }

    /// <summary>Jigsaw Puzzle from the boot scene: the gameplay panel's tap hint.</summary>
    public class JigsawPuzzleFromTheStartTests : EngineTestBase
    {
        [Fact]
        public void TheTapHintShowsAtTheStartAndStaysUntilTheFirstPick()
        {
            GameManager gameManager = BootGame(Boot.Scenes.JigsawPuzzle.Id);
            var game = gameManager.MiniGameController.miniGames.OfType<JigsawPuzzleMiniGame>().Single();
            // The hint is the tap widget of the gameplay panel's tutorial handler.
            GameObject hint = Object.FindObjectOfType<UIController>().gameplayPanel.tutorialHandler.tapWidget.gameObject;
            EngineHost.Run(0.2f);
            EngineHost.Click("Start");
            // 2 s after Start the hint is still showing.
            EngineHost.Run(2f);
            Assert.True(hint.activeSelf);

            Vector2 screen = game.miniGameCamera.WorldToScreenPoint(game.Container.GetComponentInChildren<GameCard>().GetPosition());
            EngineHost.PointerDown(screen);
            // A press alone, with no release, is enough to hide the hint.
            EngineHost.Step();
            Assert.False(hint.activeSelf);
        }
    }
}
