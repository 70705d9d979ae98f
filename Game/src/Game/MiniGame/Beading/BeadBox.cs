/*
 * Hands each color of a level to one tray area, pairing them by position in their lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.MiniGame.Beading
{
    public class BeadBox : MonoBehaviour
    {
        public BeadBoxArea[] beadBoxAreas;

        [Header("Prefabs")]
        public BeadFirstBox beadFirstBox;
        public FinishedBeadBox finishedBoxPrefab;

        [Header("Places")]
        public Transform beadFirstBoxParent;
        public Transform beadFallArea;
        public Transform boxMoveTarget;

        public void Initialize(BeadingLevel beadingLevel)
        {
            // Only as many colors as there are areas are placed; extra colors or extra areas are
            // left untouched.
            int loopLength = Mathf.Min(beadBoxAreas.Length, beadingLevel.ColorInfos.Count);


            for (int i = 0; i < loopLength; i++)
            {
                PlaceBeads(i, beadingLevel.ColorInfos[i]);
            }
        }

        /// <summary>
        /// The pair's key is the color and its value the bead count; the area's position is passed
        /// on as its color index, so a level's color order fixes each index.
        /// </summary>
        private void PlaceBeads(int areaIndex, KeyValuePair<Color, int> colorInfo)
        {
            beadBoxAreas[areaIndex].Initialize(colorInfo.Key, areaIndex, colorInfo.Value);
        }
    }
}
