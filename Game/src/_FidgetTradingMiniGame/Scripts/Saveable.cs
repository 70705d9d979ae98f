using UnityEngine;

namespace _FidgetTradingMiniGame.Scripts
{
    //marks the tradable kept back when the others are thrown
    public class Saveable : MonoBehaviour
    {
        public bool isSaved;
    }
}
