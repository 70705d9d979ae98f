/*
 * Chooses colours for touch debug buttons by touch phase. An ended or cancelled touch gets opaque
 * green, any other phase the same green at 0.2 alpha, and button text is always dark gray.
 */
namespace App.Dynamic
{
    using UnityEngine;
    using UnityEngine.Events;

    internal class TouchIndicator
    {
        const int DebugButtonsFontSize = 28;
        const int DefaultButtonTextOffset = 10;
        const int RatioButtonHeight = 5;
        /// <summary>
        /// Fully transparent black, so a button drawn with it shows nothing behind its text.
        /// </summary>
        static readonly Color PassThroughButtonColor = new Color(0, 0, 0, 0);
        static readonly Color PassThroughButtonTextColor = new Color(40 / 255f, 40 / 255f, 40 / 255f);
        static readonly Color ButtonColors = new Color(0.0f, 1.0f, 0.3f, 0.2f);
        static readonly Color TextPressedColorButtonOrUnpressedPressedButton = new Color(0.0f, 1.0f, 0.3f, 1.0f);

        Color ButtonColor(TouchPhase phase)
        {
            if (phase == TouchPhase.Canceled ||
                phase == TouchPhase.Ended)
            {
                return TextPressedColorButtonOrUnpressedPressedButton;
            }

            return ButtonColors;
        }

        Color GetButtonTextColor()
        {
            return PassThroughButtonTextColor;
        }
    }
}
