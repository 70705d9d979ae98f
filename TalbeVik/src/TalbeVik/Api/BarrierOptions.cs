/*
 * Bit flags choosing which state a barrier carries: random state, PlayerPrefs or frames,
 * combinable.
 */
using System;

namespace TalbeVik.Api
{
    [Flags]
    public enum BarrierOptions
    {
        None = 0,
        RandomState = 1,
        PlayerPrefs = 2,
        Frames = 4,
    }
}
