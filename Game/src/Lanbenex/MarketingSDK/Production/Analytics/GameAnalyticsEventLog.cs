using System.Threading.Tasks;
using UnityEngine;

namespace Lanbenex.MarketingSDK.Production.Analytics
{
    /// <summary>
    /// The tag GameAnalytics design events start with.
    /// </summary>
    public static class DefaultEventTags
    {
        public const string Generic = "Generic";
    }

    /// <summary>
    /// The event log a development build shows: each analytics event becomes a line of the game's log.
    /// </summary>
    public static class UIHelper
    {
        public static Task CreateEventLog(string message)
        {
            Debug.Log($"[EventLog] {message}");
            return Task.CompletedTask;
        }

        /// <summary>
        /// Lets the writing run on without being awaited; a failure is logged.
        /// </summary>
        public static void Forget(this Task task)
        {
            task.ContinueWith(t => Debug.LogException(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
