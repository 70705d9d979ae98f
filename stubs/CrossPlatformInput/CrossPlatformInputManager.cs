// Stand-in for Standard Assets' cross-platform input (UnityStandardAssets.CrossPlatformInput): axes read from the engine's Input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        /// <summary>Off, every axis reads 0.</summary>
        public static bool enabled { get; set; } = true;

        public static float GetAxisRaw(string name) => enabled ? Input.GetAxis(name) : 0f;
    }
}
