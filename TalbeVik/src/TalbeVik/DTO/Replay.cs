using System;
using System.Linq;
using Belvinix.Common;
using TalbeVik.Settings;
using TalbeVik.Recording.Internal;
using UnityEngine;

namespace TalbeVik.DTO
{
    [Serializable]
    partial class Replay
    {
        public int version;
        public string name;
        public int frameRate;
        public int screenWidth;
        public int screenHeight;
        public string initialScenePath;
        public int startFrame;
        public int endFrame;
        public Frame[] frames;
        public PlayerPrefs playerPreferencesSnapshot;
        public UnityEngine.Random.State randomState;
        public Barrier[] barriers;
        public DataPrefs dataPrefs;
        /// <summary>
        /// An endFrame of 0 or 1, or a negative one, means "up to the last frame". For example,
        /// endFrame 1 with 120 frames gives 120.
        /// </summary>
        public int EndFrame => endFrame <= 1 ? frames.Length : endFrame;


        /// <summary>
        /// Serialize the current instance to JSON format
        /// </summary>
        /// <returns>A JSON string</returns>
        public string ToJson()
        {
            return JsonUtility.ToJson(this);
        }

        /// <summary>
        /// De-serialze the given JSON string into a class instance
        /// </summary>
        /// <param name="json">The JSON to de-serialze to and instance</param>
        /// <returns>An instance of Replay</returns>
        public static Replay FromJson(string json)
        {
            try
            {
                return JsonUtility.FromJson<Replay>(json);
            } catch(Exception ex)
            {
                BelvinixLogger.LogError($"Failed to deserialze the replay {ex}, {json}");
            }

            return default(Replay);
        }

        /// <summary>
        /// Returns the indexes, among the frames that should be captured,
        /// of the fixed frames
        /// </summary>
        /// <returns></returns>
        public int[] GetScreenshotFrames()
        {
            // Indexes are counted within the filtered list, not within frames. For example, if
            // frames 0, 2 and 5 are captured and only frame 5 is fixed, the result is [2].
            var videoFrames = Array.FindAll(frames, frame => ShouldCaptureVideo(frame));
            var idxs = videoFrames
                .Select((val, idx) => new {idx, val})
                .Where(pair => pair.val.HasScreenshot)
                .Select(pair => pair.idx)
                .ToArray();
            return idxs;
        }

        public bool ShouldCaptureVideo(int frameNumber)
        {
            // Frame numbers at or past the end count as not captured instead of throwing.
            if (frameNumber >= frames.Length)
                return false;

            var frame = frames[frameNumber];

            return ShouldCaptureVideo(frame);
        }
    }
}
