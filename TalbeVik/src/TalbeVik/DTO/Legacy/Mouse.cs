/*
 * Serializable mouse state snapshot: held, pressed and released button arrays, position, scroll
 * delta, presence, cursor visibility and lock mode.
 */
using System;

namespace TalbeVik.DTO.Legacy
{
    [Serializable]
    internal struct Mouse
    {
        public bool[] mouseButton;
        public bool[] mouseButtonDown;
        public bool[] mouseButtonUp;
        public UnityEngine.Vector3 mousePosition;
        public bool mousePresent;
        public UnityEngine.Vector3 mouseScrollDelta;
        public bool cursorVisible;
        public UnityEngine.CursorLockMode lockState;
    }
}
