using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public static class CollectionExtentions
    {
        /// <summary>
        /// Shuffles the list in place (Fisher-Yates), on Unity's random generator.
        /// </summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            for (var i = list.Count - 1; i > 0; i--)
            {
                var j = Random.Range(0, i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }
        }
    }
}
