using UnityEngine;

namespace Game
{
    public static class RandomGenerator
    {
        /// <summary>
        /// A fully saturated, fully bright colour of random hue.
        /// </summary>
        public static Color GetRandomColor()
        {
            return Color.HSVToRGB(Random.value, 1f, 1f);
        }
    }
}
