// Stand-in for Unity's Application and Screen: platform flags and the screen size as plain settable state.
using System;
using System.IO;

namespace UnityEngine
{
    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLogMessageReceived(string condition, LogType type) => logMessageReceived?.Invoke(condition, "", type);

        /// <summary>
        /// This can be set here, as can identifier, internetReachability and persistentDataPath; in
        /// Unity all four are read-only.
        /// </summary>
        public static bool isMobilePlatform { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string identifier { get; set; } = "com.lanbenex.game";
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LanbenexGame");
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static partial class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }
}
