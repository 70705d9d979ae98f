using UnityEngine;

namespace Belvinix.Common
{
    /// <summary>
    /// The SDK's log lines, marked with its prefix.
    /// </summary>
    internal static class BelvinixLogger
    {
        private const string Prefix = "[Belvinix] ";

        public static void LogMessage(string message)
        {
            Debug.Log(Prefix + message);
        }

        public static void LogError(string message)
        {
            Debug.LogError(Prefix + message);
        }
    }
}
