/*
 * Serializable struct holding a level's two rods, with Rods giving them as an array.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;



namespace Minigame.SortedOnRods
{
    [Serializable]
    public struct LevelRods
    {
        public RodScript Rod1;
        public RodScript Rod2;

        /// <summary>
        /// Builds a new two-element array on each read, so replacing an element does not change
        /// Rod1 or Rod2.
        /// </summary>
        public RodScript[] Rods => new[] { Rod1, Rod2 };
    }
}
