/*
 * Serializable settings holding one PointerVisualController reference, assigned in the inspector.
 */
using System;
using UnityEngine;

namespace Lanbenex.Creative.VideoRecording
{
    [Serializable]
    public class PointerVisualSettings
    {
        [Header("PointerVisualController")]
        [SerializeField] public PointerVisualController pointerVisualWidgetPrefab;
    }
}
