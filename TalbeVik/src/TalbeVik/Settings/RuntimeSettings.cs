/*
 * Names a capture flag string and exposes static members for checking, enabling and disabling
 * capture at runtime.
 */
namespace TalbeVik.Settings
{
    internal static class RuntimeSettings
    {
        private const string EnableCaptureFlag = "TALBEVIK_ENABLE_CAPTURE";

        public static bool IsCaptureEnabled => default;

        public static void EnableCapture() { }

        public static void DisableCapture() { }
    }
}
