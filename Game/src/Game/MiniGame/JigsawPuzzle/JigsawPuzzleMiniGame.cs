using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Game.MiniGame.JigsawPuzzle
{
    public class JigsawPuzzleMiniGame : BaseMiniGame
    {
        public GameCard Card;
        public Transform Container;
        public Color[] Colors;

        public event Action<int> UpdateCorrectCount;
        public event Action HideTutorial;

        private int CardCount;

        private List<GameCard> _gameCards = new List<GameCard>();
        private GameCard _selectedCard;
        private int _lastCorrectCount;
        private bool _tutorialComplete;
        private GameCard _tutorialCard;
        private Sequence _swapSequence;

        protected override void OnMiniGameStart()
        {
            // The object is reused when the level comes round again, so the last round's cards go.
            foreach (GameCard card in _gameCards)
                Destroy(card.gameObject);
            _gameCards.Clear();
            _selectedCard = null;
            _lastCorrectCount = 0;

            CreateCards();
            CheckTutorial();
            CheckCorrectCount();
        }

        private void CreateCards()
        {
            // There is one card per colour, and the read of newNumbers[6] below needs at least
            // seven colours.
            CardCount = Colors.Length;
            var numbers = Enumerable.Range(0, CardCount).ToList();
            // Number 0 is taken out and put back at the front, so it stays first after this
            // shuffle.
            List<int> newNumbers = ShuffleObjects(numbers).Where(x => x != 0).ToList();
            newNumbers.Insert(0, 0);

            int idOne = newNumbers[6];
            int idTwo = 3;

            // Each pass swaps only entries from its start index onward, so earlier entries keep
            // their place.
            newNumbers = ShuffleObjects(ShuffleObjects(newNumbers, idOne), idTwo);

            for (var i = 0; i < CardCount; i++)
            {
                var newCard = Instantiate(Card, Container);
                var position = SlotPosition(i);
                // The card in slot i shows the index of i in the shuffled list and takes the
                // colour at that same index, so its number and colour always match.
                // It belongs in the slot of its number.
                newCard.Init(newNumbers.IndexOf(i), SlotPosition(newNumbers.IndexOf(i)), Colors[newNumbers.IndexOf(i)]);
                newCard.SetPosition(position);
                _gameCards.Add(newCard);
            }
        }

        /// <summary>
        /// Four columns spaced 4/3 apart from x -4, with rows stepping down 4/3 from y 2. Slot 5
        /// lands at (-2.667, 0.667).
        /// </summary>
        private static Vector3 SlotPosition(int slot)
        {
            return new Vector3((-4f) + (4f / 3 * (slot % 4)), (2f) - (4f / 3 * (slot / 4)), 0);
        }

        /// <summary>
        /// Until the player first picks a card, a tap hint points at a card that is not in its place.
        /// </summary>
        private void CheckTutorial()
        {
            if (_tutorialComplete)
                return;

            _tutorialCard = _gameCards.FirstOrDefault(card => !card.IsOnCorrectPosition);
            if (_tutorialCard != null)
                ShowTutorial(TutorialType.Tap, miniGameCamera.WorldToViewportPoint(_tutorialCard.GetPosition()));
        }

        /// <summary>
        /// A tap picks a card; a tap on another card swaps the two, a tap on the same card puts it
        /// back. Taps wait while a swap runs.
        /// </summary>
        private void Update()
        {
            if (IsWaitingForEnd || _swapSequence.IsActive() || !Input.GetMouseButtonDown(0))
                return;

            if (!Physics.Raycast(miniGameCamera.ScreenPointToRay(Input.mousePosition), out var hit))
                return;

            var card = hit.collider.GetComponent<GameCard>();
            if (card == null)
                return;

            if (!_tutorialComplete)
            {
                _tutorialComplete = true;
                OnHideTutorial();
            }

            if (_selectedCard == null)
            {
                _selectedCard = card;
                card.IsSelected = true;
                return;
            }

            _selectedCard.IsSelected = false;
            if (card != _selectedCard)
                _swapSequence = _selectedCard.Move(card, 0.5f).OnComplete(CheckCorrectCount);
            _selectedCard = null;
        }

        /// <summary>
        /// Reports the number of cards in their places when it changes; all of them win.
        /// </summary>
        private void CheckCorrectCount()
        {
            int correctCount = _gameCards.Count(card => card.IsOnCorrectPosition);
            if (correctCount == _lastCorrectCount)
                return;

            _lastCorrectCount = correctCount;
            UpdateCorrectCount?.Invoke(correctCount);

            if (correctCount == CardCount)
                FinishMiniGame(1f);
        }

        private List<int> ShuffleObjects(List<int> objects, int start = 0)
        {
            for (int i = start; i < objects.Count; i++)
            {
                // The integer Range excludes its upper bound, so randomIndex stays within
                // start..Count-1.
                int randomIndex = UnityEngine.Random.Range(start, objects.Count);
                int temp = objects[i];
                objects[i] = objects[randomIndex];
                objects[randomIndex] = temp;
            }

            return objects;
        }

        protected virtual void OnHideTutorial()
        {
            HideTutorial?.Invoke();
            base.HideTutorial();
        }
    }
}
