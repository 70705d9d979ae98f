/*
 * Replay and capture configuration kept as a ScriptableObject asset and loaded once from
 * Resources. It holds the target frame rate, video sets, input axes, codec, hotkeys, trace data,
 * identifiers and a player-prefs snapshot. Many fields are serialized but hidden from the
 * Inspector. The capture mode set here is copied by StateConfig on its first access.
 */
using System;
using TalbeVik.DTO;
using UnityEngine;

namespace TalbeVik.Settings
{
    internal class ReplaySettings : ScriptableObject
    {
        private const int VideoSetsCapacity = 25;
        private const int PlayerPrefsCapacity = 50;

        /// <summary>
        /// Not serialized, so it is empty again after the asset is reloaded.
        /// </summary>
        [field: NonSerialized] private TalbeVik.DTO.Replay dto;
        /// <summary>
        /// The Range attribute only limits the Inspector slider to 0 to 144; values set from code
        /// or from the asset file are not clamped.
        /// </summary>
        [field: SerializeField] [field: Range(0, 144)] public int targetFps = 60;
        [field: SerializeField] public VideoSet[] videoSets;
        [field: SerializeField] public DTO.Legacy.Axis[] inputAxes;
        [field: SerializeField] public Recording.Internal.FFmpegVideoPreset videoCodec;
        [field: SerializeField] public bool removeScreenshotsAlpha;
        /// <summary>
        /// HideInInspector hides the field in the Inspector without stopping Unity from saving it.
        /// </summary>
        [field: SerializeField] [field: HideInInspector] public string version;
        [field: SerializeField] [field: HideInInspector] public bool stabilizeCaptureFramerate;
        [field: SerializeField] [field: HideInInspector] public KeyCode startCaptureHotKey;
        [field: SerializeField] [field: HideInInspector] public KeyCode stopCaptureHotKey;
        [field: SerializeField] [field: HideInInspector] public bool lockFocus;
        [field: SerializeField] [field: HideInInspector] public ReplayTrace replayTraceData;
        [field: SerializeField] [field: HideInInspector] public string replayTraceUrl;
        [field: SerializeField] [field: HideInInspector] public string replayName;
        [field: SerializeField] [field: HideInInspector] public string videoPath;
        [field: SerializeField] [field: HideInInspector] public long replayId;
        [field: SerializeField] [field: HideInInspector] public CaptureMode captureMode;
        [field: SerializeField] [field: HideInInspector] public string[] capturePlayerPrefs;
        [field: SerializeField] [field: HideInInspector] public DTO.PlayerPrefs playerPreferencesSnapshot;

        /// <summary>
        /// Evaluated once, when the type is first used; the asset must be named "ReplaySettings"
        /// and sit in a Resources folder, and if it does not, Instance stays null.
        /// </summary>
        public static ReplaySettings Instance { get; } = Resources.Load<ReplaySettings>(nameof(ReplaySettings));

        public TalbeVik.DTO.Replay DTO => dto;

        public string ReplayTraceString
        {
            get { return default; }
            set { }
        }

        public bool HasStoredReplay => default;

        public bool HasReplayTrace => default;

        public bool PlayerPrefsConfigured => default;

        [HideInInspector]
        public float DelayBetweenScreenshots => default;

        protected void OnValidate() { }

        /// <summary>
        /// Only the guid is serialized; the cached trace text and dirty flag are lost whenever the
        /// object is reloaded.
        /// </summary>
        [Serializable]
        public class ReplayTrace : ISerializationCallbackReceiver
        {
            [field: NonSerialized] private string cachedTrace;
            [field: NonSerialized] private bool isDirty;
            [SerializeField] private string guid;

            public string Trace
            {
                get { return default; }
                set { }
            }

            public void OnBeforeSerialize() { }

            public void OnAfterDeserialize() { }

            private void SerializeTrace() { }

            private void DeserializeTrace() { }
        }

        /// <summary>
        /// Disabled, Capture and Replay, in that order. The serialized value is this position, so
        /// reordering the members changes the meaning of saved assets.
        /// </summary>
        public enum CaptureMode
        {
            Disabled,
            Capture,
            Replay,
        }
    }
}
