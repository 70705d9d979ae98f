/*
 * Holds one recording session that can span several records, and drives that session through its
 * lifecycle. StartRecording enables object lookup, registers this instance as MultiRecorder's
 * active session and hands the replay, resolution and a record-count callback to ARecordMaker.
 * StopRecording stops the record and turns lookup off again. While recording runs,
 * MoveToNextVideoRecord advances recordNumber once elapsed milliseconds pass a threshold and
 * starts a new native recorder. ReportProgressIfNeeded writes progress to a JSON file only when
 * the value changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Belvinix.Common;
using TalbeVik.Playground;
using TalbeVik.Recording.Internal;
using TalbeVik.Settings;
using UnityEngine;
using Resolution = TalbeVik.Settings.Resolution;

namespace TalbeVik.DTO {
    [Serializable]
    partial class MultiRecord {
        /// <summary>
        /// The session state; Pending, Starting, Recording and Completing each map to one of the
        /// Is* flags below.
        /// </summary>
        public RecordState state;
        public Replay replay;
        public Record[] records;
        public int recordNumber;
        public long millisecondsSinceStart;
        public long timestamp;
        public string videoOutputPath;
        public string screenshotsOutputPath;
        public string progressOutputPath;

        public bool IsPending => state == RecordState.Pending;
        public bool IsStarting => state == RecordState.Starting;
        public bool IsRecording => state == RecordState.Recording;
        public bool IsCompleting => state == RecordState.Completing;
        /// <summary>
        /// Read from MainSettings on every access rather than stored, so a settings change affects
        /// the next recorder started.
        /// </summary>
        public FFmpegVideoPreset VideoPresetMode => MainSettings.GetVideoPresetMode();
        public bool RemoveScreenshotsAlpha => MainSettings.ShouldRemoveScreenshotsAlpha();
        public Resolution Resolution => ComputeResolution();
        public SystemLanguage SystemLanguage => MainSettings.GetSystemLanguage();
        public BelvinixPlaygroundField[] Fields => BelvinixPlaygroundManager.GetFieldsState();
        /// <summary>
        /// Starts at 0, so a first report of 0 writes nothing.
        /// </summary>
        public float CurrentRecordProgress { get; private set; }

        /// <summary>
        /// Braces are doubled for string.Format, so a progress of 0.5 produces {"progress": 0.5}.
        /// </summary>
        const string ProgressJsonTemplate = "{{\"progress\": {0}}}";

        public Resolution ComputeResolution()
        {
            return MainSettings.GetPreferredResolution();
        }

        /// <summary>
        /// Returns the number of records needed for the given video sets
        /// </summary>
        /// <param name="sets">A list of video sets that contains screenshot intervals</param>
        /// <returns></returns>
        public int CalculateRecordsNumber(IEnumerable<VideoSet> sets)
        {
            // Each set yields its frame span divided by frameStep in integer division, for example
            // start 10, end 40, step 4 gives 30/4 = 7, and the largest result wins. An empty
            // sequence makes Max throw, and a frameStep of 0 throws on division.
            var calculatedLength = sets.Max(set => {
                var lengthABS = Math.Abs(set.endIndex - set.startIndex);
                return lengthABS / set.frameStep;
            });

            // A span shorter than one step gives 0, which is raised to 1 so at least one record is
            // made.
            if (calculatedLength == 0)
                return 1;

            return calculatedLength;
        }

        /// <summary>
        /// Start a recording
        /// </summary>
        public void StartRecording()
        {
            // The lookup flags are switched on and this instance registered before MakeRecord
            // runs, and StopRecording switches the flags off again.
            UnityObjectCaptureBehaviour.AllowedToFindObjectsOfType = true;
            ObjectCaptureBehaviourManager.AllowFetchObjectCaptureBehaviours = true;
            MultiRecorder.multiRecord = this;

            // We will use the startframe and endframe sets
            var set = ARecordMaker.GenerateDefinedSet();

            // CalculateRecordsNumber is passed as a delegate, not called here.
            ARecordMaker.MakeRecord(
                replay,
                Resolution,
                CalculateRecordsNumber,
                new VideoSet[] { set },
                timestamp
            );

            BelvinixLogger.LogMessage($"Made a record: {records}");
        }

        /// <summary>
        /// Stop the recording
        /// </summary>
        public void StopRecording()
        {
            ARecordMaker.StopRecord("");
            BelvinixLogger.LogMessage("Record stopped");
            UnityObjectCaptureBehaviour.AllowedToFindObjectsOfType = false;
            ObjectCaptureBehaviourManager.AllowFetchObjectCaptureBehaviours = false;
        }

        /// <summary>
        /// Report the progress of the record
        /// </summary>
        /// <param name="progress">The record progress to report</param>
        public void ReportProgressIfNeeded(float progress)
        {
            // Exact float comparison: any change triggers a write, and repeating the same value
            // writes nothing.
            var report = progress != CurrentRecordProgress;

            if (report)
            {
                CurrentRecordProgress = progress;

                var jsonContent = string.Format(CultureInfo.InvariantCulture, ProgressJsonTemplate, progress);
                // Overwrites the whole file each time, so the file holds only the latest progress.
                File.WriteAllText(progressOutputPath, jsonContent);
            }
        }

        /// <summary>
        /// This method verifies if its possible to replace the virtual video record with the next virtual video
        /// record in the recordings array and moves to it when it is
        /// </summary>
        public bool MoveToNextVideoRecord()
        {
            const bool MOVE_SUCCESSFUL = true;
            int nextRecord = recordNumber + 1;
            Record current    = records[    recordNumber ];

            long nextRecordTimestamp = 0;
            // Case 0 takes the threshold from the current record's startTimestamp, and every other
            // index uses CalculateMaximumTimestamp.
            switch (nextRecord)
            {
                case 0:
                    nextRecordTimestamp = current.startTimestamp;
                    break;
                default:
                    nextRecordTimestamp = CalculateMaximumTimestamp();
                    break;
            }

            // The move happens only if a later record exists and elapsed time has passed the
            // threshold. With 3 records and recordNumber 2, nextRecord 3 fails this check, and
            // false is returned with nothing changed.
            if (records.Length > nextRecord && millisecondsSinceStart > nextRecordTimestamp)
            {
                recordNumber = nextRecord;

                MultiRecorder.recording = records[recordNumber];

                // The frame rate is passed in thousandths with a floor of 2000: 60 fps gives
                // 60000, and 1 fps gives 2000.
                uint captureFPS = (uint)Mathf.Max(
                    2000,
                    replay.frameRate * 1000
                );

                // This is always 30000, since 30 * 1000 exceeds the 2000 floor.
                uint webcamFPS = (uint)Mathf.Max(
                    2000,
                    30 * 1000
                );

                // Ties Unity's game-time step to the replay frame rate, so each rendered frame
                // advances time by 1/frameRate whatever the real speed.
                UnityEngine.Time.captureFramerate = MultiRecorder.multiRecord.replay.frameRate;

                int screenWidth = MultiRecorder.multiRecord.replay.screenWidth;
                int screenHeight = MultiRecorder.multiRecord.replay.screenHeight;

                RecorderPlugin.SetModuleEnabled(
                    "RECORDER_NEW",
                    true,
                    MultiRecorder.multiRecord.videoOutputPath,
                    screenWidth,
                    screenHeight,
                    captureFPS,
                    0,
                    webcamFPS,
                    MultiRecorder.multiRecord.VideoPresetMode,
                    500000,
                    0
                );

                IntPtr pointer;

                pointer = RecorderPlugin.CreateRecorder();

                // A zero pointer skips Record and leaves MultiRecorder.pointer unchanged, yet the
                // method still returns true below.
                if (pointer != IntPtr.Zero)
                {
                    RecorderPlugin.Record(pointer);
                    MultiRecorder.pointer = pointer;

                    BelvinixLogger.LogMessage("Move to next record successful");
                }

                return MOVE_SUCCESSFUL;
            }

            return false;
        }
    }
}
