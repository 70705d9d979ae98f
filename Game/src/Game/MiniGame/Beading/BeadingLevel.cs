/*
 * ScriptableObject asset, created from the Level/BeadingLevel menu, holding one beading level:
 * bead size values, a table type, and the dictionaries colors, isPlacedDictionary and
 * colorIndexesDictionary.
 */
using Dreamteck.Splines;
using UnityEngine;

namespace Game.MiniGame.Beading
{
    [CreateAssetMenu(menuName = "Level/BeadingLevel")]
    public partial class BeadingLevel : ScriptableObject
    {
        [Header("Stat")] public int dimensionY;
        public float beadHeight;
        public float beadRadius;

        [Header("Level")] public ColorBeadCountDictionary colors;
        /// <summary>
        /// Uses the TableType enum nested in BeadController.
        /// </summary>
        public BeadController.TableType tableType;
        public CoordinatesIsPlacedDictionary isPlacedDictionary;
        public CoordinatesColorIndexesDictionary colorIndexesDictionary;
    }
}
