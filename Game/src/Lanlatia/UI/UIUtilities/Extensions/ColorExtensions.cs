using UnityEngine;

namespace Lanlatia.UI.UIUtilities.Extensions
{
    public static class ColorExtensions
    {
        /// <summary>
        /// The same colour with its alpha replaced.
        /// </summary>
        public static Color WithAlpha(this Color color, float alpha) => new Color(color.r, color.g, color.b, alpha);
    }
}
