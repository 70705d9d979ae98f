using System;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UIElements;
using Random = UnityEngine.Random;



namespace Minigame.SortedOnRods
{
    /// <summary>
    /// A struct of references; copies share the same RodScript objects.
    /// </summary>
    [Serializable]
    public struct LevelRods
    {
        public RodScript Rod1;
        public RodScript Rod2;
    }
}
