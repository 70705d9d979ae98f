using UnityEngine;

namespace Game.Managers
{
    /// <summary>
    /// Circle Thrower's shared state, set on Awake: whether a ring is in flight.
    /// </summary>
    public class CircleThrowerMiniGameManager : MonoBehaviour
    {
        public static CircleThrowerMiniGameManager Instance { get; private set; }

        public bool IsThrowing { get; set; }

        private void Awake()
        {
            Instance = this;
        }
    }
}
