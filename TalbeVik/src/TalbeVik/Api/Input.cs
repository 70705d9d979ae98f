using UnityEngine;

namespace TalbeVik.Api
{
    /// <summary>
    /// Input settings shared by recording and playback.
    /// </summary>
    public static class Input
    {
        /// <summary>
        /// A delegate type representing a function that transforms a Vector2 input into a scaled Vector2 output.
        /// </summary>
        public delegate Vector2 Scaler(Vector2 input, bool uiPass);

        /// <summary>
        /// Gets or sets the function used to scale input coordinates between recording and playback resolutions.
        /// </summary>
        public static Scaler ScaleFunction { get; set; }
    }
}
