using System;
using UnityEngine;

namespace Game.MiniGame.ParentSwiping
{
    /// <summary>
    /// Turns a press and release of the pointer into a left or right swipe when it moved far enough
    /// sideways.
    /// </summary>
    public class SwipeListener : MonoBehaviour
    {
        public static SwipeListener Instance { get; private set; }

        /// <summary>
        /// The least sideways travel in pixels that counts as a swipe.
        /// </summary>
        public float swipeTreshold = 20f;

        public event Action OnSwipeLeftEvent;
        public event Action OnSwipeRightEvent;

        private Vector3 _pressPosition;

        private void Awake()
        {
            Instance = this;
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                _pressPosition = Input.mousePosition;
            }

            if (Input.GetMouseButtonUp(0))
            {
                float travel = Input.mousePosition.x - _pressPosition.x;
                if (travel >= swipeTreshold)
                {
                    OnSwipeRightEvent?.Invoke();
                }
                else if (travel <= -swipeTreshold)
                {
                    OnSwipeLeftEvent?.Invoke();
                }
            }
        }
    }
}
