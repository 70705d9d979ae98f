/*
 * Runs one level of the rods mini-game. InitializeGame waits a second, instantiates the level's
 * rod prefabs under this object, and sums their capacities as the collectible total. It then hands
 * the rods to the Collector and fills each rod with colours. Collector releases add to a released
 * count and a success flag, and progress is reported as a fraction of the total. When the first
 * collectible is collected or the pool takes an object back, equal counts raise onFinished.
 * ResetAll destroys the instances and zeroes the counters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Minigame.SortedOnRods
{
    public class GameLogic : MonoBehaviour
    {
        public CollectiblePool CollectiblePool;
        public Transform CollectibleArea;
        public Collector Collector;
        public List<LevelRods> RodsCollection;

        public event Action<Color> onColorCreated;
        public event Action<bool> onFinished;
        public event Action<float> onPercentageChanged;

        /// <summary>
        /// Sum of rod capacities. DelayedStart adds to it, so it relies on ResetAll zeroing it
        /// before another start.
        /// </summary>
        int _collectibleCount;
        /// <summary>
        /// Copy of the total at start; progress divides by it.
        /// </summary>
        int _initialCollectibleCount;

        RodScript[] _rods;

        int _releasedCount;
        /// <summary>
        /// Starts true and, once false, stays so until ResetAll.
        /// </summary>
        bool _isSuccessRod = true;

        internal int Level { set; get; }

        // Reported by the mini-game: collects add to it, a fail sets it to 100
        internal float Progress { get; set; }

        /// <summary>
        /// Needs CollectiblePool and Collector assigned. OnDisable removes the same handlers, so
        /// re-enabling does not subscribe twice.
        /// </summary>
        private void OnEnable()
        {
			CollectiblePool.onObjectReturn += CollectiblePool_onObjectReturn;
            Collector.onFirstCollecectibleCollected += CheckGameStatus;
            Collector.onCollectorChanged += Collector_onCollectorChanged;
            Collector.onReleased += Collector_onReleased;
        }

        private void OnDisable()
		{
            CollectiblePool.onObjectReturn -= CollectiblePool_onObjectReturn;
            Collector.onFirstCollecectibleCollected -= CheckGameStatus;
            Collector.onCollectorChanged -= Collector_onCollectorChanged;
            Collector.onReleased -= Collector_onReleased;
        }

        internal void ResetAll()
        {
            // Before any start there is nothing to reset, and the counters are left as they are.
            if (_rods == null) return;

            _collectibleCount = 0;
            _initialCollectibleCount = 0;
            _releasedCount = 0;
            _isSuccessRod = true;
            Collector.releaseRange = 0;
            Collector.firstCollectibleCollected = false;
            // The loop length comes from the current Level, so _rods must have been built for that
            // same level. Destroyed instances leave empty slots until DelayedStart builds new ones,
            // so the prefabs are never held, reset or destroyed here.
            int count = RodsCollection[Level].Rods.Length;
            for (int i = 0; i < count; i++)
            {
                if(_rods[i] != null)
                {
                    Destroy(_rods[i].gameObject);
                }

                _rods[i] = null;
            }

            foreach (var rod in _rods)
            {
                if (rod == null) continue;

                rod.ResetAll();
            }
        }

        internal void InitializeGame()
        {
            // Starts only when Level indexes RodsCollection: with three entries, levels 0 to 2
            // start and level 3 returns.
            if (RodsCollection.Count - 1 >= Level)
            {
                StartCoroutine(DelayedStart(1));
            } 
            else
            {
                return;
            }
        }

        IEnumerator DelayedStart(float delay)
        {
            yield return new WaitForSeconds(delay);
            var dataCount = RodsCollection[Level].Rods.Length;
            _rods = new RodScript[dataCount];
            for (int i = 0; i < dataCount; i++)
            {
                _rods[i] = Instantiate(RodsCollection[Level].Rods[i], transform);
                _rods[i].CollectibleArea = CollectibleArea;
                // Capacities 3, 3 and 0 give a total of 6.
                _collectibleCount += _rods[i].CurrentCapacity;
            }
            _initialCollectibleCount = _collectibleCount;
            Collector.SetRods(_rods);
            int setIndex = 0;
            foreach (var rod in _rods)
            {
                if (rod == null)
                    continue;

                // Each rod gets its position among the non-null rods, here the same as its array
                // index.
                rod.nextSpawnIndex = setIndex;
                setIndex++;
                if (rod.IsSplitter == true)
                {
                    // Splitter rods call CreateCollectible with an index when they raise
                    // onValueSet.
                    rod.onValueSet += CreateCollectible;
                }

                for (int i = 0; i < rod.CurrentCapacity; i++)
                {
                    var color = rod.CollectedColor;
                    // When SetValues accepts the colour, the newest spawned collectible takes it
                    // as both its colour and its material colour.
                    bool valueSet = rod.SetValues(color);
                    if (valueSet == true)
                    {
                        var count = rod.spawnedCollectibles.Count;
                        if (count - 1 >= 0)
                        {
                            rod.spawnedCollectibles[count - 1].Color = color;
                            rod.spawnedCollectibles[count - 1].MaterialColor = color;
                        }
                        
                        onColorCreated?.Invoke(color);
                    }

                    rod.spawnedCollectibles = new List<Collectible>(rod.spawnedCollectibles);
                }

                rod.PushSpawnImage();
            }
        }

        private void CreateCollectible(int setIndex)
        {
            // An index equal to the rod count means there is no rod to fill.
            if (setIndex == _rods.Length) return;
            var rod = _rods[setIndex];
            for (int i = 0; i < rod.CurrentCapacity; i++)
            {
                // Stops once the initial total exceeds the current count, so while the two are
                // equal every slot of the rod is filled.
                if (_initialCollectibleCount > _collectibleCount)
                {
                    break;
                }

                var color = rod.CollectedColor;
                bool valueSet = rod.SetValues(color);
                if (valueSet == true)
                {
                    var count = rod.spawnedCollectibles.Count;
                    if (count - 1 >= 0)
                    {
                        rod.spawnedCollectibles[count - 1].Color = color;
                        rod.spawnedCollectibles[count - 1].MaterialColor = color;
                    }

                    onColorCreated?.Invoke(color);
                }
            }

            rod.nextSpawnIndex = setIndex;
        }

        /// <summary>
        /// Called here only from the first-collect and pool-return events, never after a release.
        /// With a total of 6 and releases of 4 and 2, onFinished fires at the next such event.
        /// </summary>
        private void CheckGameStatus()
        {
            if (_collectibleCount == _releasedCount)
            {
                onFinished?.Invoke(_isSuccessRod);
            }
        }

        private void CollectiblePool_onObjectReturn()
        {
            CheckGameStatus();
        }

		private void Collector_onCollectorChanged(int id)
		{
            foreach (var rod in _rods)
            {
                if (rod == null) continue;

                rod.EnableOnBounds(id);
            }
        }

        private void Collector_onReleased(int relasedCount, bool successRod)
        {
            _releasedCount += relasedCount;
            // Success holds only while every release is on a rod of its colour.
            _isSuccessRod &= successRod;
            // For example, 3 released of an initial 6 reports 0.5.
            onPercentageChanged?.Invoke(Mathf.Max((float)_releasedCount / _initialCollectibleCount, 0.0f));
        }
    }
}
