using UnityEngine;
using Dreamteck.Splines;

namespace Minigame.SortedOnRods
{
    public class RodScript : MonoBehaviour
    {
        public SplineComputer SplineComputer { get; private set; }
        public SplineMesh Rod;

        public int RodID { get; private set; }

        private void Awake()
        {
            // Cached in Awake, so SplineComputer is null for anything that reads it before Awake
            // runs.
            SplineComputer = GetComponent<SplineComputer>();
        }

        internal void SetRodID(int id)
        {
            RodID = id;
        }
    }
}
