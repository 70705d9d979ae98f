using System;
using UnityEngine;

namespace Game.MiniGame.BabyShopping
{
    /// <summary>
    /// The keyboard's submit key. A press raises OnPressedSubmit while the key is interactable.
    /// </summary>
    public class SubmitButton : MonoBehaviour
    {
        public event Action OnPressedSubmit;
        public bool IsInteractable { get; private set; }

        public void Initialize()
        {
            transform.localScale = Vector3.one;
            SetInteractable(true);
        }

        public void PressButton()
        {
            if (!IsInteractable) return;
            OnPressedSubmit?.Invoke();
        }

        public void SetInteractable(bool toggle)
        {
            IsInteractable = toggle;
        }
    }
}
