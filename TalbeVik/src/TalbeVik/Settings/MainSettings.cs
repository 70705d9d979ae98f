using System.Linq;
using TalbeVik.Recording.Internal;
using UnityEngine;

namespace TalbeVik.Settings
{
    /// <summary>
    /// The recording choices, read from ReplaySettings and the device.
    /// </summary>
    internal static class MainSettings
    {
        public static FFmpegVideoPreset GetVideoPresetMode() => ReplaySettings.Instance.videoCodec;

        public static bool ShouldRemoveScreenshotsAlpha() => ReplaySettings.Instance.removeScreenshotsAlpha;

        public static SystemLanguage GetSystemLanguage() => Application.systemLanguage;

        /// <summary>
        /// The first video set's first resolution (the screen's when that set has none), or the screen's
        /// when no video set is defined.
        /// </summary>
        public static Resolution GetPreferredResolution() =>
            ReplaySettings.Instance.videoSets.SelectMany(set => set.ResolutionsOrDefault).FirstOrDefault()
            ?? new Resolution { width = Screen.width, height = Screen.height };
    }
}
