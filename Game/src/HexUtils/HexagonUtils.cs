using UnityEngine;

namespace HexUtils
{
    public static class HexagonUtils
    {
        /// <summary>
        /// A random number between min and max, rounded to the nearest whole number.
        /// </summary>
        public static int GetRandomInt(float min, float max) => Mathf.RoundToInt(Random.Range(min, max));
    }
}
