/*
 * One key holding a character: Initialize sets and shows the character, unlocks the key and
 * records its current position. PressButton raises OnPressedButton with the character only while
 * the key is interactable.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Game.MiniGame.BabyShopping
{
    public class KeyboardButton : MonoBehaviour
    {
        public TextMeshPro letter;

        public event Action<char> OnPressedButton;
        public char ContainingChar { get; private set; }
        private Tween _pressTween;
        private Vector3 _initialPosition;
        public bool IsInteractable { get; private set; }

        public void Initialize(char containingChar)
        {
            // The scale goes back to one for each new word.
            transform.localScale = Vector3.one;
            ContainingChar = containingChar;
            letter.text = ContainingChar.ToString();
            
            SetInteractable(true);
            
            _initialPosition = transform.position;
        }
        
        public void PressButton()
        {
            if (!IsInteractable) return;
            OnPressedButton?.Invoke(ContainingChar);
        }

        public void SetInteractable(bool toggle)
        {
            IsInteractable = toggle;
        }
    }
}
