using UnityEngine;

namespace Vivid
{
    /// <summary>
    /// The main UI canvas. SendFigure tells whether a figure is on its way to a stick.
    /// </summary>
    public class MainCanvas : MonoBehaviour
    {
        public static MainCanvas instance { get; private set; }

        public bool SendFigure { get; set; }

        private void Awake()
        {
            instance = this;
        }
    }
}
