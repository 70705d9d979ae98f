/*
 * Caches one WaitForSeconds per distinct duration, so coroutines that yield the same delay reuse a
 * single object instead of allocating one on every call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Utilities
{
    /// <summary>
    /// Shared yield instructions, so coroutines reuse one WaitForSeconds per duration.
    /// </summary>
    public static class CoroutineData
    {
        private static readonly Dictionary<float, WaitForSeconds> WaitsForSeconds = new Dictionary<float, WaitForSeconds>();

        public static WaitForSeconds GetWaitForSeconds(float seconds)
        {
            // Keys are exact floats, so 0.5f and 0.50001f get separate entries. Nothing removes an
            // entry, so the cache only grows.
            if (!WaitsForSeconds.TryGetValue(seconds, out var wait))
            {
                wait = new WaitForSeconds(seconds);
                WaitsForSeconds[seconds] = wait;
            }

            return wait;
        }
    }
}
