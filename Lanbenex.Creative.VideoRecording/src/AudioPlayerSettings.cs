/*
 * Serializable settings holding two inspector-assigned AudioClip arrays, shown under separate
 * Audio and Music headers.
 */
using System;
using UnityEngine;

namespace Lanbenex.Creative.VideoRecording
{
    [Serializable]
    public class AudioPlayerSettings
    {
        [Header("Audio")]
        [SerializeField] public AudioClip[] audioClips;
        [Header("Music")]
        [SerializeField] public AudioClip[] musicClips;
    }
}
