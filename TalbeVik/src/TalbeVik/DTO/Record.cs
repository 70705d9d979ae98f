using System;
using TalbeVik.Playground;
using TalbeVik.Recording.Internal;

namespace TalbeVik.DTO
{
    /// <summary>
    /// Settings for one recording session, including video preset, language, resolution and fields.
    /// </summary>
    [Serializable]
    internal class Record
    {
        public FFmpegVideoPreset videoPreset;
        public bool removeScreenshotsAlpha;
        public UnityEngine.SystemLanguage systemLanguage;
        public TalbeVik.Settings.Resolution resolution;
        public BelvinixPlaygroundField[] fields;
        /// <summary>
        /// Milliseconds into the recording session at which this record's video starts.
        /// </summary>
        public long startTimestamp;
    }
}
