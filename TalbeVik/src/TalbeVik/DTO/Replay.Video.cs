using System;

namespace TalbeVik.DTO
{
    partial class Replay
    {
        /// <summary>
        /// A frame goes into the video when it lies from the start frame up to the end frame.
        /// </summary>
        public bool ShouldCaptureVideo(Frame frame)
        {
            var index = Array.IndexOf(frames, frame);
            return index >= startFrame && index < EndFrame;
        }
    }
}
