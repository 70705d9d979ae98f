using Game.MiniGame;
using UnityEngine;

namespace RandomPack
{
    /// <summary>
    /// Sits beside a tape's collider and tells a tap which tape it hit.
    /// </summary>
    public class BoxCollider : MonoBehaviour
    {
        public Tape Tape;
    }
}
