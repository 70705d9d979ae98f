using System;
using System.Collections.Generic;
using System.Linq;
using Belvinix.Common;
using TalbeVik.DTO;
using TalbeVik.Settings;
using UnityEngine;
using Resolution = TalbeVik.Settings.Resolution;

namespace TalbeVik.Recording.Internal
{
    /// <summary>
    /// Splits a multi-record session into its video records and drives the native recorder for the
    /// first one; MultiRecord moves on to the next.
    /// </summary>
    internal static class ARecordMaker
    {
        private const string RecorderModule = "RECORDER_NEW";

        /// <summary>
        /// The set from the replay's start frame to its end frame, with the languages, resolutions,
        /// fields and frame step of the first video set defined in ReplaySettings; without one, a
        /// single step covers the whole replay.
        /// </summary>
        public static VideoSet GenerateDefinedSet()
        {
            var replay = MultiRecorder.multiRecord.replay;
            var defined = ReplaySettings.Instance.videoSets.FirstOrDefault() ?? new VideoSet();
            return new VideoSet
            {
                systemLanguages = defined.systemLanguages,
                resolutions = defined.resolutions,
                fieldSets = defined.fieldSets,
                startIndex = replay.startFrame,
                endIndex = replay.EndFrame,
                frameStep = defined.frameStep > 0 ? defined.frameStep : replay.EndFrame - replay.startFrame,
            };
        }

        public static void MakeRecord(Replay replay, Resolution resolution, Func<IEnumerable<VideoSet>, int> recordsNumber, VideoSet[] sets, long timestamp)
        {
            var multiRecord = MultiRecorder.multiRecord;
            multiRecord.state = RecordState.Starting;
            var count = recordsNumber(sets);
            var length = multiRecord.DurationMilliseconds / count;
            multiRecord.records = Enumerable.Range(0, count).Select(index => new Record
            {
                videoPreset = multiRecord.VideoPresetMode,
                removeScreenshotsAlpha = multiRecord.RemoveScreenshotsAlpha,
                systemLanguage = multiRecord.SystemLanguage,
                resolution = resolution,
                fields = multiRecord.Fields,
                startTimestamp = timestamp + index * length,
            }).ToArray();
            multiRecord.recordNumber = 0;
            multiRecord.millisecondsSinceStart = 0;
            MultiRecorder.recording = multiRecord.records[0];

            UnityEngine.Time.captureFramerate = replay.frameRate;
            RecorderPlugin.SetModuleEnabled(
                RecorderModule,
                true,
                multiRecord.videoOutputPath,
                replay.screenWidth,
                replay.screenHeight,
                (uint)Mathf.Max(2000, replay.frameRate * 1000),
                0,
                30000,
                multiRecord.VideoPresetMode,
                500000,
                0
            );
            MultiRecorder.pointer = RecorderPlugin.CreateRecorder();
            if (MultiRecorder.pointer != IntPtr.Zero)
            {
                RecorderPlugin.Record(MultiRecorder.pointer);
            }

            multiRecord.state = RecordState.Recording;
            if (UnityEngine.Object.FindObjectOfType<MultiRecorder>() == null)
            {
                new GameObject(nameof(MultiRecorder)).AddComponent<MultiRecorder>();
            }
        }

        /// <summary>
        /// Stops the native recorder; a non-empty reason is logged.
        /// </summary>
        public static void StopRecord(string reason)
        {
            if (MultiRecorder.pointer != IntPtr.Zero)
            {
                RecorderPlugin.Stop(MultiRecorder.pointer);
                MultiRecorder.pointer = IntPtr.Zero;
            }

            UnityEngine.Time.captureFramerate = 0;
            if (MultiRecorder.multiRecord != null)
            {
                MultiRecorder.multiRecord.state = RecordState.Completing;
            }

            if (!string.IsNullOrEmpty(reason))
            {
                BelvinixLogger.LogMessage(reason);
            }
        }
    }
}
