using UnityEngine;
using UnityEngine.UI;

namespace Game.MiniGame.ParentSwiping
{
    /// <summary>
    /// Holds the progress slider of the game's screen.
    /// </summary>
    public class SliderManager : MonoBehaviour
    {
        public Slider Slider;
    }
}
