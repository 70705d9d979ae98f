/*
 * ScriptableObject asset, created from the SortedOnRods menu, holding a collectible's Mesh and its
 * Vector3 scale.
 */
using UnityEngine;
using static Minigame.SortedOnRods.CollectibleData;


namespace Minigame.SortedOnRods
{
    [CreateAssetMenu(fileName = "CollectibleData", menuName = "SortedOnRods/CollectibleData")]
    public class CollectibleData : ScriptableObject
    {
        public Mesh Model;
        public Vector3 Scale;
    }
}
