namespace TalbeVik.DTO
{
    partial class MultiRecord
    {
        /// <summary>
        /// The length of the replay's video: its frames from start to end at its frame rate.
        /// </summary>
        public long DurationMilliseconds => (long)(replay.EndFrame - replay.startFrame) * 1000 / replay.frameRate;

        /// <summary>
        /// The time the current record ends: its start plus its equal share of the video.
        /// </summary>
        private long CalculateMaximumTimestamp()
        {
            return records[recordNumber].startTimestamp + DurationMilliseconds / records.Length;
        }
    }
}
