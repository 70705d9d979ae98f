namespace TalbeVik.Settings
{
    internal class StateConfig
    {
        private static StateConfig instance;

        /// <summary>
        /// Lazy singleton; GetInstance returns null here, so callers get null and the lookup runs
        /// again on each access.
        /// </summary>
        public static StateConfig Instance => instance ?? (instance = GetInstance());
        /// <summary>
        /// Only settable inside this class; the IsXMode properties are meant to be derived from it.
        /// </summary>
        public ReplaySettings.CaptureMode CaptureMode { get; private set; }
        public bool IsDisabledMode => default;
        public bool IsCaptureMode => default;
        public bool IsReplayMode => default;

        private static StateConfig GetInstance() { return default; }
    }
}
