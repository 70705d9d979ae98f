namespace App.Dynamic
{
    using TalbeVik.Settings;
    using UnityEngine;

    /// <summary>
    /// Takes the screen as it was last drawn.
    /// </summary>
    internal static class MonoScreenCapture
    {
        public static Texture2D TakeScreenshot()
        {
            return ScreenCapture.CaptureScreenshotAsTexture();
        }
    }

    internal static class Vars
    {
        /// <summary>
        /// The capture frame rate set in ReplaySettings.
        /// </summary>
        public static int FrameRate => ReplaySettings.Instance.targetFps;
    }
}
