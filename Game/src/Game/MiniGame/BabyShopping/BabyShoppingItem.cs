using TMPro;
using UnityEngine;

namespace Game.MiniGame.BabyShopping
{
    /// <summary>
    /// An item a customer brings: the name shown on it and its price.
    /// </summary>
    public class BabyShoppingItem : MonoBehaviour
    {
        public TextMeshPro icon;
        public float cost;
    }
}
