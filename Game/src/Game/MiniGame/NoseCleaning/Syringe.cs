/*
 * Raises OnPressed when the syringe's collider is clicked, and places its plunger from a
 * normalized fill amount.
 */
using System;
using UnityEngine;

namespace Game.MiniGame.NoseCleaning
{
    public class Syringe : MonoBehaviour
    {
        public Transform Plunger;
        public Animator Animator;
        public Slime[] Slimes;
        [SerializeField] private float plungerStartLocalYPos = 0.0f;
        [SerializeField] private float plungerEndLocalYPos = -2.45f;

        public event Action OnPressed;

        private void Start()
        {
        }

        private void OnMouseDown()
        {
            OnPressed?.Invoke();
        }

        public void SetFillAmount(float normalized)
        {
            var localPos = Plunger.localPosition;
            float max = Mathf.Max(plungerStartLocalYPos, plungerEndLocalYPos);
            float min = Mathf.Min(plungerStartLocalYPos, plungerEndLocalYPos);
            // Fill maps linearly from the lower of the two y bounds to the higher, then clamps.
            // With the defaults, 0 gives -2.45, 0.5 gives -1.225 and 1 gives 0.
            localPos.y = Mathf.Clamp((normalized * (max - min)) + min, min, max);

            Plunger.localPosition = localPos;
        }
    }
}
