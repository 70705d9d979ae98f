using System;

namespace TalbeVik.DTO.Legacy
{
    /// <summary>
    /// Legacy input state for one frame. Held, pressed and released keys are kept as separate
    /// arrays.
    /// </summary>
    [Serializable]
    internal struct Input
    {
        public Acceleration acceleration;
        public float[] axes;
        public UnityEngine.KeyCode[] keys;
        public UnityEngine.KeyCode[] keysUp;
        public UnityEngine.KeyCode[] keysDown;
        public Mouse mouse;
        public Touchscreen touch;

        /// <summary>
        /// The pointer position, as a 2D point.
        /// </summary>
        public UnityEngine.Vector2 MousePosition
        {
            get => mouse.mousePosition;
            set => mouse.mousePosition = value;
        }

        /// <summary>
        /// The first touch's position; zero, and nothing is set, while no finger touches.
        /// </summary>
        public UnityEngine.Vector2 TouchPosition
        {
            get => touch.touches != null && touch.touches.Length > 0 ? touch.touches[0].position : default;
            set
            {
                if (touch.touches != null && touch.touches.Length > 0)
                {
                    touch.touches[0].position = value;
                }
            }
        }
    }
}
