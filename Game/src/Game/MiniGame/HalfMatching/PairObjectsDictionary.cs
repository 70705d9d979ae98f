using System;
using System.Collections.Generic;

namespace Game.MiniGame.HalfMatching
{
    /// <summary>
    /// The pairs the spawner can place, by name.
    /// </summary>
    [Serializable]
    public class PairObjectsDictionary : UnitySerializedDictionary<string, PairObjects>
    {
        /// <summary>
        /// Every pair, in the order they were added.
        /// </summary>
        public List<PairObjects> GetAllFrom()
        {
            return new List<PairObjects>(Values);
        }
    }
}
