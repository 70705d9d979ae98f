/*
 * Serializable resolution settings: size, scaling strategy, scaler options (optionally separate
 * for UI input), aspect handling and bitrates.
 */
using System;
using UnityEngine;

namespace TalbeVik.Settings
{
    [Serializable]
    internal class Resolution
    {
        public int width;

        /// <summary>
        /// HideInInspector keeps the field serialized but hides it in the Inspector.
        /// </summary>
        [HideInInspector]
        public int height;

        [HideInInspector]
        public Resolution.ScalingStrategy scalingStrategy;

        public TalbeVik.Recording.DefaultScalerOptions scaleOptions;

        [HideInInspector]
        public bool separateOptionsForUIInput;

        public TalbeVik.Recording.DefaultScalerOptions uiScaleOptions;

        [HideInInspector]
        public Resolution.AspectRatioHandling aspectRatioHandling;

        [HideInInspector]
        public int videoBitrate;

        [HideInInspector]
        public int audioBitrate;

        /// <summary>
        /// An unset field holds 0, which is FitAndPad.
        /// </summary>
        public enum AspectRatioHandling
        {
            FitAndPad,
            Fill
        }

        public enum ScalingStrategy
        {
            Video,
            GamePlayAndInput,
            GamePlayOnly
        }
    }
}
