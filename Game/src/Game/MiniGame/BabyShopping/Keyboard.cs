/*
 * Builds a keyboard for one target word and turns taps into typed text. Initialize gives every key
 * a random character, writes the word's letters over the first keys, then shuffles where the keys
 * sit. Taps found by raycast press keys, and their characters build the written word. The submit
 * button hands that word out through OnFinishedTyping. ResetValues, called from Initialize,
 * unsubscribes the handlers first, so repeated Initialize calls don't stack them.
 */
using System;
using UnityEngine;

namespace Game.MiniGame.BabyShopping
{
    public class Keyboard : MonoBehaviour
    {
        [Header("Setups")]
        public KeyboardButton[] buttons;
        public SubmitButton submitButton;

        [Header("OtherSetups")]
        public LayerMask buttonLayer;

        public event Action<string> OnFinishedTyping;
        /// <summary>
        /// Grows by one character per accepted key press and is emptied by ResetValues.
        /// </summary>
        private string _currentWrittenWord;
        private string _targetWord;
        private KeyboardButton _tempShuffleButton;
        private const string Chars = "abcdefghijklmnopqrstuvwxyz1234567890";

        public void Initialize(string word)
        {
            ResetValues();
            _targetWord = word;

            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Initialize(GenerateRandomChar());
                buttons[i].OnPressedButton += Button_OnPressedButton;
            }

            // The word must be no longer than buttons, or indexing fails; e.g. "cat" lands on
            // slots 0 to 2, and the other slots keep their random characters.
            for (int i = 0; i < _targetWord.Length; i++)
            {
                buttons[i].Initialize(_targetWord[i]);
            }
            
            ShuffleButtons();
            submitButton.Initialize();
            submitButton.OnPressedSubmit += SubmitButton_OnPressedSubmit;
        }

        private void SubmitButton_OnPressedSubmit()
        {
            OnFinishedTyping?.Invoke(_currentWrittenWord);
        }

        public void ResetValues()
        {
            _currentWrittenWord = "";
            submitButton.OnPressedSubmit -= SubmitButton_OnPressedSubmit;
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].OnPressedButton -= Button_OnPressedButton;
            }
        }

        /// <summary>
        /// A tap on a key of buttonLayer presses it.
        /// </summary>
        private void Update()
        {
            if (!Input.GetMouseButtonDown(0)) return;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Only colliders on buttonLayer are hit; KeyboardButton.PressButton itself drops the
            // press while the key is locked.
            if (!Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity, buttonLayer)) return;

            KeyboardButton button = hit.collider.GetComponent<KeyboardButton>();
            if (button != null) button.PressButton();
            SubmitButton submit = hit.collider.GetComponent<SubmitButton>();
            if (submit != null) submit.PressButton();
        }

        public void ShuffleButtons()
        {
            // Swaps both world positions and array slots, so each slot keeps its place on screen
            // while the characters move between them, scattering the word's letters. Slot 0 moves
            // only when another index draws it.
            for (int i = 1; i < buttons.Length; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, buttons.Length);
                _tempShuffleButton = buttons[i];

                Vector3 tempPosition = _tempShuffleButton.transform.position;
                _tempShuffleButton.transform.position = buttons[randomIndex].transform.position;
                buttons[randomIndex].transform.position = tempPosition;

                buttons[i] = buttons[randomIndex];
                buttons[randomIndex] = _tempShuffleButton;
            }
        }

        private char GenerateRandomChar()
        {
            // Range with ints excludes the upper bound, so the index covers all 36 characters.
            int rand = UnityEngine.Random.Range(0, Chars.Length);
            return Chars[rand];
        }

        private void Button_OnPressedButton(char buttonChar)
        {
            _currentWrittenWord += buttonChar;
        }

        public void ToggleButtons(bool toggle, bool includeSubmit)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].SetInteractable(toggle);
            }

            // With includeSubmit false, the submit button keeps whatever state it had.
            if (includeSubmit)
            {
                submitButton.SetInteractable(toggle);
            }
        }
    }
}
