/*
 * ScriptableObject asset describing one fruit kind: an obstacle flag, a prefab, two part meshes
 * and a color.
 */
using UnityEngine;

namespace Minigame.FruitCutting
{
    [CreateAssetMenu(fileName = "FruitData", menuName = "SicongeCut/FruitData")]
    public class FruitData : ScriptableObject
    {
        public bool IsObstacle;
        public GameObject ObjectPref;
        public Mesh Part1;
        public Mesh Part2;
        public Color Color;
    }
}
