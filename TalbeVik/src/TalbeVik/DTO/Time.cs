/*
 * Serializable snapshot of Unity time values: real time since startup plus unscaled time and
 * delta, both normal and fixed.
 */
using System;

namespace TalbeVik.DTO
{
    [Serializable]
    internal class Time
    {
        public float realtimeSinceStartup;
        public float unscaledTime;
        public float unscaledDeltaTime;
        public float fixedUnscaledTime;
        public float fixedUnscaledDeltaTime;
    }
}
