using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dreamteck.Splines;

namespace Minigame.SortedOnRods
{
    public class RodScript : MonoBehaviour
    {
        public SplineComputer SplineComputer { get; private set; }
        public SplineMesh Rod;

        public int RodID { get; private set; }

        // The colour it takes and how many of that colour it spawns
        public Color CollectedColor;
        public int CurrentCapacity;
        // A splitter's spawns go on to fill the next rod
        public bool IsSplitter;
        public AudioClip[] CorrectionSounds;

        internal Transform CollectibleArea;
        internal int nextSpawnIndex;
        internal Action<int> onValueSet;
        internal List<Collectible> spawnedCollectibles = new List<Collectible>();

        // A collector is over it
        internal bool IsActive { get; private set; }
        internal Rigidbody Body => GetComponent<Rigidbody>();

        private int _collectorId;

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

        // Spawns one collectible from the pool at the rod, while it has fewer than its capacity
        internal bool SetValues(Color color)
        {
            if (spawnedCollectibles.Count >= CurrentCapacity)
                return false;

            Collectible collectible = GetComponentInParent<GameLogic>().CollectiblePool.Get(CollectibleArea);
            collectible.transform.position = transform.position;
            spawnedCollectibles.Add(collectible);

            if (IsSplitter)
                onValueSet?.Invoke(nextSpawnIndex + 1);
            return true;
        }

        // Pushes what it spawned out to random places in the collectible area
        internal void PushSpawnImage()
        {
            foreach (Collectible collectible in spawnedCollectibles)
            {
                Vector3 offset = Vector3.Scale(new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f), 0f), CollectibleArea.localScale);
                collectible.transform.position = CollectibleArea.position + offset;
            }
        }

        internal void ResetAll()
        {
            spawnedCollectibles.Clear();
            nextSpawnIndex = 0;
            IsActive = false;
        }

        // Only the collector of this id counts as over it
        internal void EnableOnBounds(int id)
        {
            _collectorId = id;
        }

        internal bool IsActiveInside(EdgeController edgeController, int collectorId)
        {
            IsActive = collectorId == _collectorId && IsInside(edgeController.transform.position, 0f);
            return IsActive;
        }

        // Within range of the rod's round top, half its x scale wide, in the screen plane
        internal bool IsInside(Vector3 position, float range)
        {
            return Vector2.Distance(position, transform.position) <= transform.localScale.x / 2f + range;
        }

        internal void PlayCorrectionSFX(int level)
        {
            GetComponent<AudioSource>().PlayOneShot(CorrectionSounds[level - 1]);
        }

        // Every released collectible lying on it has its colour
        internal bool SuccessCondition()
        {
            return FindObjectsOfType<Collectible>().Where(c => c.Released && IsInside(c.Body.position, 0f)).All(c => c.Color == CollectedColor);
        }
    }
}
