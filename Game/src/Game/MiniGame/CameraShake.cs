using DG.Tweening;
using UnityEngine;

namespace Game.MiniGame
{
    /// <summary>
    /// Shakes the main camera.
    /// </summary>
    public static class CameraShake
    {
        /// <summary>
        /// Roll-only shake, up to 5 degrees on Z for 0.5 s, as the mini-game cameras do.
        /// </summary>
        public static void Shake()
        {
            Camera.main.transform.DOShakeRotation(0.5f, new Vector3(0, 0, 5), 100, 90);
        }
    }
}
