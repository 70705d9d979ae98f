// Stand-in for the Adjust SDK for Unity (com.adjust.sdk.Adjust): no Adjust server is reached. The partner parameters,
// configuration and tracked events are kept; the app tracking (ATT) prompt waits for the user's answer (AnswerAppTrackingPrompt).
using System;
using System.Collections.Generic;

namespace com.adjust.sdk
{
    public class Adjust
    {
        internal static readonly Dictionary<string, string> GlobalPartnerParameters = new Dictionary<string, string>();
        internal static readonly List<AdjustEvent> TrackedEvents = new List<AdjustEvent>();
        internal static AdjustConfig Config { get; private set; }
        internal static int PromptsShown { get; private set; }

        /// <summary>The ATT status as iOS numbers it: 0 not determined, 1 restricted, 2 denied, 3 authorized.</summary>
        private static int s_AppTrackingStatus;
        private static Action<int> s_PendingPrompt;

        internal static void Reset()
        {
            GlobalPartnerParameters.Clear();
            TrackedEvents.Clear();
            Config = null;
            PromptsShown = s_AppTrackingStatus = 0;
            s_PendingPrompt = null;
        }

        public static void AddGlobalPartnerParameter(string key, string value) => GlobalPartnerParameters[key] = value;

        /// <summary>Starts the SDK with the configuration; its first session is tracked at once.</summary>
        public static void InitSdk(AdjustConfig adjustConfig)
        {
            Config = adjustConfig;
            adjustConfig.LogDelegate?.Invoke($"Adjust started for app {adjustConfig.AppToken} in {adjustConfig.Environment}");
            adjustConfig.SessionSuccessDelegate?.Invoke(new AdjustSessionSuccess { Message = "Session tracked" });
        }

        /// <summary>An event is tracked only once the SDK has started.</summary>
        public static void TrackEvent(AdjustEvent adjustEvent)
        {
            if (Config == null) return;
            TrackedEvents.Add(adjustEvent);
            Config.EventSuccessDelegate?.Invoke(new AdjustEventSuccess { Message = "Event tracked", EventToken = adjustEvent.EventToken });
        }

        public static void RequestAppTrackingAuthorization(Action<int> statusCallback)
        {
            PromptsShown++;
            s_PendingPrompt = statusCallback;
        }

        public static int GetAppTrackingAuthorizationStatus() => s_AppTrackingStatus;

        /// <summary>The user answers the ATT prompt on screen.</summary>
        internal static void AnswerAppTrackingPrompt(int status)
        {
            s_AppTrackingStatus = status;
            Action<int> callback = s_PendingPrompt;
            s_PendingPrompt = null;
            callback?.Invoke(status);
        }
    }
}
