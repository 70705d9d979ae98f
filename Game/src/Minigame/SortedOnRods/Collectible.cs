using System;
using DG.Tweening;
using UnityEngine;

namespace Minigame.SortedOnRods
{
    /// <summary>
    /// A coloured piece a rod spawns: a collector in reach shows its line and vacuums it; released, it drops onto the
    /// rod under the collector and goes back to its pool. Dropped on a rod of its colour it counts as collected, on
    /// another as a fail.
    /// </summary>
    public class Collectible : MonoBehaviour
    {
        public static event Action OnCollect;
        public static event Action OnFail;

        // Shown while a collector's range is over it
        public GameObject Line;

        internal Rigidbody Body => GetComponent<Rigidbody>();
        internal Collector Collector { get; set; }
        internal Color Color { get; set; }
        internal Color MaterialColor
        {
            get => GetComponent<Renderer>().material.color;
            set => GetComponent<Renderer>().material.color = value;
        }
        internal bool Released { get; set; }
        internal CollectiblePool Pool { get; set; }

        internal void ActiveLineVisual(float range, int collectorId)
        {
            Line.SetActive(true);
        }

        // Hides the line and drops the piece out of the vacuum, where it is, back among the collectibles
        internal void Dehover()
        {
            Line.SetActive(false);
            transform.SetParent(Collector.GetComponentInParent<GameLogic>().CollectibleArea, true);
        }

        internal void Vacuum(Transform vacuum, Vector3 localPos, bool immediate)
        {
            transform.SetParent(vacuum, true);
            if (immediate)
                transform.localPosition = localPos;
            else
                transform.DOLocalMove(localPos, 0.2f);
        }

        internal void ReleaseCollectible(Transform collectibleArea)
        {
            Released = true;
            GetComponent<Collider>().enabled = false;
            Dehover();
            transform.SetParent(collectibleArea, true);

            Collector.CheckRods(out RodScript rod);
            if (rod.CollectedColor == Color)
                OnCollect?.Invoke();
            else
                OnFail?.Invoke();

            transform.DOMove(rod.Body.position, 0.3f).OnComplete(() => Pool.Return(this));
        }
    }
}
