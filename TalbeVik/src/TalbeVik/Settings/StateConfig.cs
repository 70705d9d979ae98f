/*
 * Copies the capture mode from ReplaySettings once and answers mode checks against that copy.
 */
namespace TalbeVik.Settings
{
    internal class StateConfig
    {
        private static StateConfig instance;

        /// <summary>
        /// Lazy singleton, built from ReplaySettings' capture mode on first access.
        /// </summary>
        public static StateConfig Instance => instance ?? (instance = GetInstance());
        /// <summary>
        /// The setter is private and only set in GetInstance, so later edits to
        /// ReplaySettings.captureMode are not seen after the first access.
        /// </summary>
        public ReplaySettings.CaptureMode CaptureMode { get; private set; }
        /// <summary>
        /// The three mode checks cover one enum member each, so at most one of them is true.
        /// </summary>
        public bool IsDisabledMode => CaptureMode == ReplaySettings.CaptureMode.Disabled;
        public bool IsCaptureMode => CaptureMode == ReplaySettings.CaptureMode.Capture;
        public bool IsReplayMode => CaptureMode == ReplaySettings.CaptureMode.Replay;

        /// <summary>
        /// Throws a NullReferenceException if the ReplaySettings asset was not found, because its
        /// Instance is then null.
        /// </summary>
        private static StateConfig GetInstance() { return new StateConfig { CaptureMode = ReplaySettings.Instance.captureMode }; }
    }
}
