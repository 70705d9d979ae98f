using UnityEngine;

namespace Minigame
{
    /// <summary>
    /// Random draws for the mini-games, on Unity's seedable Random.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// A float between the two bounds, which may come in either order.
        /// </summary>
        public static float RandFloatingPoint(float min, float max) => Random.Range(min, max);

        /// <summary>
        /// An int from min to max, both included: RandInt(1, 3) gives 1, 2 or 3.
        /// </summary>
        public static int RandInt(int min, int max) => Random.Range(min, max + 1);
    }
}
