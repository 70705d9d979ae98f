/*
 * Serializable touchscreen snapshot: the touches array plus multi-touch, pressure and touch
 * support flags.
 */
using System;

namespace TalbeVik.DTO.Legacy
{
    [Serializable]
    internal struct Touchscreen
    {
        public bool multiTouchEnabled;
        public Touch[] touches;
        public bool touchPressureSupported;
        public bool touchSupported;
    }
}
