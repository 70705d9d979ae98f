using UnityEngine;

namespace _FidgetPopItMiniGame.Scripts
{
    /// <summary>
    /// Marks the pop-it's body; its direct children are the bubbles (PopitItem), in order.
    /// </summary>
    public class Popit : MonoBehaviour
    {
    }
}
