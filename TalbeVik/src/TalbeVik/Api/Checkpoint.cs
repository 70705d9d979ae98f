using System;
using TalbeVik.Recording;
using TalbeVik.Recording.Internal;

namespace TalbeVik.Api
{
    /// <summary>
    /// Provides methods for managing recorder checkpoints, which are used during replay playback
    /// to synchronize play session with the timeline captured during recording.
    /// </summary>
    /// <remarks>
    /// Barriers are useful for controlling playback by ensuring operations are applied at specific moments,
    /// producing more deterministic replays. Ideally, checkpoints are placed at critical states or events
    /// in your game to guarantee consistency in replay behavior.
    /// </remarks>
    public static class Checkpoint
    {
        /// <summary>
        /// Prefixes kept as constants so that names built from them read the same wherever they are
        /// built.
        /// </summary>
        private const string CheckpointPrefix = "TalbeVikCheckpoint::";
        private const string RandomPrefix = "Random::";

        /// <summary>
        /// Sets a checkpoint in the recording timeline to ensure proper sequencing between replay session.
        /// </summary>
        /// <param name="checkpointName">The name of the checkpoint to set.</param>
        public static void Random(string checkpointName)
        {
            if (Recorder.IsOn)
            {
                RecorderHandler.Active!.AddBarrier(CheckpointPrefix + RandomPrefix + checkpointName, BarrierOptions.RandomState);
            }
        }
    }
}
