/*
 * Serializable settings holding a TagLineWidget prefab and four TextMeshPro font assets.
 */
using System;
using TMPro;
using UnityEngine;

namespace Lanbenex.Creative.VideoRecording
{
    [Serializable]
    public class TagLineSettings
    {
        [Header("TagLineWidgetArea")]
        [SerializeField] public TagLineWidget tagLineWidgetPrefab;
        [Header("Fonts")]
        [SerializeField] public TMP_FontAsset arialFontAsset;
        /// <summary>
        /// Public fields serialize without SerializeField, so these three also appear under the
        /// Fonts header.
        /// </summary>
        public TMP_FontAsset arialRoundedFontAsset;
        public TMP_FontAsset calibriFontAsset;
        public TMP_FontAsset impactFontAsset;
    }
}
