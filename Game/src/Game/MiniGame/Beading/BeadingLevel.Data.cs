using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.MiniGame.Beading
{
    public partial class BeadingLevel
    {
        /// <summary>
        /// The colours with their bead counts, in the order they were added.
        /// </summary>
        public List<KeyValuePair<Color, int>> ColorInfos => colors.ToList();
    }

    [Serializable]
    public class ColorBeadCountDictionary : UnitySerializedDictionary<Color, int> { }

    [Serializable]
    public class CoordinatesIsPlacedDictionary : UnitySerializedDictionary<Vector2, bool> { }

    [Serializable]
    public class CoordinatesColorIndexesDictionary : UnitySerializedDictionary<Vector2, int> { }
}
