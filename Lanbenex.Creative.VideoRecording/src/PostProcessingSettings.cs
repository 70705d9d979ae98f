/*
 * Serializable settings pairing a PostProcessVolume prefab with a PostProcessResources asset.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace Lanbenex.Creative.VideoRecording
{
    [Serializable]
    public class PostProcessingSettings
    {
        [Header("Post Processing")]
        [SerializeField] public PostProcessVolume postProcessVolumePrefab;
        /// <summary>
        /// Public, so Unity serializes it without SerializeField; it shows under the Post
        /// Processing header.
        /// </summary>
        public PostProcessResources postProcessResources;
    }
}
