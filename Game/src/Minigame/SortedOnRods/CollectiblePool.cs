/*
 * Keeps a stack of handed-back collectibles and reuses them before instantiating Prefab again. Get
 * and Return form a pair: Get stamps the pool on the object and parents it, while Return hides it,
 * resets its per-use state, parents it under the pool, stacks it and then notifies onObjectReturn.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Minigame.SortedOnRods
{
    /// <summary>
    /// Hands out collectibles made from Prefab, reusing returned ones; each return is reported.
    /// </summary>
    public class CollectiblePool : MonoBehaviour
    {
        public Collectible Prefab;

        internal System.Action onObjectReturn;

        private readonly Stack<Collectible> _returned = new Stack<Collectible>();

        internal Collectible Get(Transform parent)
        {
            // Last in, first out: the most recently returned collectible is reused first. An empty
            // stack means a fresh instance, so the pool has no upper size.
            Collectible collectible = _returned.Count > 0 ? _returned.Pop() : Instantiate(Prefab);
            collectible.Pool = this;
            // The false argument keeps the local position, rotation and scale instead of the world
            // ones.
            collectible.transform.SetParent(parent, false);
            collectible.gameObject.SetActive(true);
            return collectible;
        }

        internal void Return(Collectible collectible)
        {
            collectible.gameObject.SetActive(false);
            collectible.transform.SetParent(transform, false);
            // Clears Released, Collector and the collider state, so the next Get hands out an
            // object without its last use's settings.
            collectible.Released = false;
            collectible.Collector = null;
            collectible.GetComponent<Collider>().enabled = true;
            // No check for an object already in the stack is made, so returning the same
            // collectible twice pushes it twice.
            _returned.Push(collectible);

            // Raised only after the object is back in the stack.
            onObjectReturn?.Invoke();
        }
    }
}
