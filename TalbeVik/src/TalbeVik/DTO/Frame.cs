using System;
using TalbeVik.DTO.Legacy;

namespace TalbeVik.DTO
{
    /// <summary>
    /// One recorded frame of a capture: input, timing, random state, flags and events as replay
    /// needs them.
    /// </summary>
    [Serializable]
    internal class Frame
    {
        /// <summary>
        /// The inputs recorded at the beginning of the frame
        /// </summary>
        public Input inputSnapshot;

        /// <summary>
        /// Snapshot of <seealso cref="Time"/> static class
        /// </summary>
        [Obsolete] public Time timeSnapshot;

        /// <summary>
        /// Snapshot of <seealso cref="Time"/> static class
        /// </summary>
        public Time[] timeSnapshots;

        /// <summary>
        /// Flags that control various aspects of a captured frame.
        /// </summary>
        public FrameFlags flags;

        /// <summary>
        /// Events that occurred during this frame.
        /// </summary>
        public string[] events;

        /// <summary>
        /// The state of the Random System of Unity
        /// </summary>
        public UnityEngine.Random.State randomState;

        /// <summary>
        /// The native UnityEngine.Event
        /// </summary>
        public GuiEvent[] guiEvents;

        public bool HasScreenshot => (flags & FrameFlags.Screenshot) != 0;

        /// <summary>
        /// Read access to the frame's time snapshots.
        /// </summary>
        public Time[] TimeSnapshots => timeSnapshots;
    }
}
