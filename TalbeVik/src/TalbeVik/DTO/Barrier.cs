/*
 * Serializable barrier record: frame number, name, BarrierOptions flags, Unity random state and a
 * snapshot field of type PlayerPrefs.
 */
using System;
using TalbeVik.Api;

namespace TalbeVik.DTO
{
    [Serializable]
    internal class Barrier
    {
        public int frameNumber;
        public string name;
        public BarrierOptions options;
        public UnityEngine.Random.State randomState;
        public PlayerPrefs playerPreferencesSnapshot;
    }
}
