using UnityEngine;

namespace Game
{
    /// <summary>
    /// Marks a mini-game's camera; the one enabled last is the camera that input is read through.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class GameCamera : MonoBehaviour
    {
        public static Camera ActiveCamera { get; private set; }

        private void OnEnable()
        {
            ActiveCamera = GetComponent<Camera>();
        }
    }
}
