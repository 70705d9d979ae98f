namespace App.Dynamic
{
    /// <summary>
    /// The header the frame and thumbnail payloads fill in together.
    /// </summary>
    internal sealed class PayloadHeader
    {
        public string PerfectHash;
        public int RandomSeed;
        public int FrameRate;
        public long Timestamp;
    }

    /// <summary>
    /// State shared by the payload stores of one capture.
    /// </summary>
    internal sealed class PayloadState
    {
        public readonly PayloadHeader HeaderData = new PayloadHeader();
    }

    internal partial class FrameTextures
    {
        public FrameTextures(PayloadState state)
        {
            State = state;
        }

        internal PayloadState State { get; }
    }

    internal partial class ThumbnailTextures
    {
        public ThumbnailTextures(PayloadState state)
        {
            State = state;
        }

        internal PayloadState State { get; }
    }
}
