using UnityEngine;

namespace Minigame.BabySwaddling
{
    /// <summary>
    /// The objects a level's cloth tweens move, two a column: over the baby and tucked in.
    /// </summary>
    public class TweenController : MonoBehaviour
    {
        public Transform[] tweens;
    }
}
