using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Lanlatia.Pooling;
using DG.Tweening;
using HexUtils;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game.MiniGame.BabyShopping
{
    /// <summary>
    /// Runs the words list in order: one customer and one set of items per entry; the game is won
    /// once the last entry is scanned.
    /// </summary>
    public class BabyShoppingMiniGame : BaseMiniGame
    {
        [Header("OtherSetups")]
        public string[] wordPool;
        public List<string> words;
        public List<Transform> items;
        public Transform[] itemPool;
        public Transform[] itemPositions;
        public Transform customerParent;
        public Keyboard keyboard;
        public Monitor monitor;
        public Transform scanZone;
        public BabyShoppingCamera camera;

        public event Action<string> OnItemLanded;
        private int _currentIndex;
        private Transform _currentItem;
        private BabyShoppingCustomer _currentCustomer;

        protected override void OnMiniGameStart()
        {
            // Each round starts from the first word, with the last round's items and customers gone; the handlers are
            // taken off first, so a replay doesn't add them twice.
            _currentIndex = 0;
            foreach (BabyShoppingItem item in GetComponentsInChildren<BabyShoppingItem>())
                Destroy(item.gameObject);
            foreach (BabyShoppingCustomer customer in customerParent.GetComponentsInChildren<BabyShoppingCustomer>())
                Destroy(customer.gameObject);
            keyboard.OnFinishedTyping -= Keyboard_OnFinishedTyping;
            keyboard.OnFinishedTyping += Keyboard_OnFinishedTyping;
            for (int i = 0; i < keyboard.buttons.Length; i++)
            {
                // Key presses go straight to the monitor display. Submit, not these presses,
                // decides right or wrong.
                keyboard.buttons[i].OnPressedButton -= monitor.SetLetterOnScreen;
                keyboard.buttons[i].OnPressedButton += monitor.SetLetterOnScreen;
            }

            // The keyboard starts locked and is unlocked only in the callback passed to
            // SetCustomer.
            keyboard.ToggleButtons(false, false);
            monitor.ResetValues();
            NextItem();
        }

        private void NextItem()
        {
            _currentCustomer = BabyShoppingCustomer.SpawnCustomer(customerParent);

            string currentWord = words[_currentIndex];

            Transform itemPrefab = itemPool[Random.Range(0, itemPool.Length)];
            float currentCost = 0f;
            // Item count is 4 plus difficulty clamped to 0..4, so 4 to 8 items. itemPositions
            // needs at least 8 entries at top difficulty.
            for (int i = 0; i < 4 + Mathf.Clamp(GameData.difficultyLevel, 0, 4); i++)
            {
                BabyShoppingItem babyShoppingItem = ObjectPoolRoot.InstantiateInHolder<BabyShoppingItem>(itemPrefab,
                    itemPositions[i], true, Quaternion.identity, true);
                // Slot 0 always carries the target word. Other slots draw from wordPool and may
                // repeat one another or match the target.
                babyShoppingItem.icon.text = i == 0 ? currentWord : wordPool[Random.Range(0, wordPool.Length)];
                babyShoppingItem.cost = HexagonUtils.GetRandomInt(1.2f, 3.5f) * 100f;

                if (i == 0)
                {
                    _currentItem = babyShoppingItem.transform;
                    currentCost = babyShoppingItem.cost;
                }
            }

            keyboard.Initialize(currentWord);
            // Initialize leaves every key interactable, so the keys are locked again until the customer has arrived.
            keyboard.ToggleButtons(false, false);
            monitor.Initialize(currentWord, currentCost);

            _currentCustomer.SetCustomer(currentWord, () =>
            {
                OnItemLanded?.Invoke(currentWord);
                keyboard.ToggleButtons(true, false);
            });
        }

        private bool CompareWords(string typedWord)
        {
            if (typedWord == words[_currentIndex])
            {
                return true;
            }

            return false;
        }

        private void Keyboard_OnFinishedTyping(string typedWord)
        {
            if (CompareWords(typedWord))
            {
                // On a correct answer the item moves first, and the monitor is cleared only after
                // the move finishes. Keys and submit stay locked until the next word deals them.
                monitor.AnimateCorrectAnswer(1f, () => { PlaceCurrentItem(monitor.ClearScreen); });
                keyboard.ToggleButtons(false, true);
            }
            else
            {
                monitor.AnimateWrongAnswer(1f, () =>
                {
                    monitor.ClearScreen();
                    // Re-initializing deals fresh random keys and a new shuffle for the same word
                    // after each miss.
                    keyboard.Initialize(words[_currentIndex]);
                    keyboard.ToggleButtons(true, true);
                });
                // This runs immediately, before the delayed callback, so keys and submit stay
                // locked while the wrong-answer animation plays.
                keyboard.ToggleButtons(false, true);
            }
        }

        private void PlaceCurrentItem([Optional] TweenCallback completeAction)
        {
            _currentItem.transform.SetParent(scanZone);
            _currentItem.DOLocalMove(Vector3.zero, 0.5f).OnComplete(() =>
            {
                completeAction?.Invoke();
                // The index advances only after the move completes. Once it reaches words.Count,
                // no further item is spawned and the game is won.
                _currentIndex++;
                if (_currentIndex < words.Count)
                {
                    NextItem();
                }
                else
                {
                    FinishMiniGame(1f);
                }
            });
        }
    }
}
