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
    }
}
