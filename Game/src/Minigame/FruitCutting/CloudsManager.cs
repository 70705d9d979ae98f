/*
 * Finds the scene's cloud controller lazily and stops every particle system under it.
 */
using UnityEngine;

namespace Minigame.FruitCutting
{
    /// <summary>
    /// The background clouds of Fruit Cutting.
    /// </summary>
    public class CloudsManager : MonoBehaviour
    {
        private static CloudsManager _instance;

        /// <summary>
        /// Searches the scene on first use, and again once the cached component is destroyed,
        /// because a destroyed Unity object compares equal to null.
        /// </summary>
        public static CloudsManager Instance => _instance != null ? _instance : (_instance = FindObjectOfType<CloudsManager>());

        internal void StopClouds()
        {
            // Without includeInactive, only particle systems on active children are stopped.
            foreach (ParticleSystem cloud in GetComponentsInChildren<ParticleSystem>())
                cloud.Stop();
        }
    }
}
