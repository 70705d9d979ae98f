/*
 * Serializable scaling settings: anchors, an offset pair for each of the four edges, and a flag
 * enabling advanced offset options.
 */
using System;

namespace TalbeVik.Recording
{
    [Serializable]
    internal class DefaultScalerOptions
    {
        public Anchors anchors;

        public PositionOptions leftPosition;

        public PositionOptions topPosition;

        public PositionOptions rightPosition;

        public PositionOptions bottomPosition;

        public bool advancedOffsetOptions;
    }

    [Serializable]
    internal struct PositionOptions
    {
        public float offset;

        public int manualOffset;
    }
}
