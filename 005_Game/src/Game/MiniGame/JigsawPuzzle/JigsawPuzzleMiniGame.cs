using System;
using System.Collections.Generic;
using System.Linq;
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

        protected override void OnMiniGameStart()
        {
            CreateCards();
            CheckTutorial();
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
                // Four columns spaced 4/3 apart from x -4, with rows stepping down 4/3 from y 2.
                // Slot 5 lands at (-2.667, 0.667).
                var position = new Vector3((-4f) + (4f / 3 * (i % 4)), (2f) - (4f / 3 * (i / 4)), 0);
                // The card in slot i shows the index of i in the shuffled list and takes the
                // colour at that same index, so its number and colour always match.
                newCard.Init(newNumbers.IndexOf(i), position, Colors[newNumbers.IndexOf(i)]);
                _gameCards.Add(newCard);
            }
        }

        private void CheckTutorial()
        {
        }

        private void Update()
        {
        }

        private void CheckCorrectCount()
        {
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
        }
    }
}
