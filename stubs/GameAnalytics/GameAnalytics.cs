// Stand-in for the GameAnalytics Unity SDK (GameAnalyticsSDK): no GameAnalytics server is reached. The settings given are
// kept; events sent after Initialize are kept in order, and events sent before it are refused, as the SDK refuses them.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAAdAction { FailedShow }

    public enum GAAdType { Interstitial, RewardedVideo }

    public enum GAAdError { Undefined, NoFill, InternalError, InvalidRequest, UnableToPrecache }

    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public class GameAnalytics
    {
        /// <summary>One event as the SDK received it: its kind (design, progression or ad), id and fields.</summary>
        internal sealed class Event
        {
            public string Kind;
            public string Id;
            public IDictionary<string, object> Fields;
            public GAProgressionStatus ProgressionStatus;
            public GAAdAction AdAction;
            public GAAdType AdType;
            public string AdPlacement;
            public GAAdError AdError;
        }

        internal static readonly List<Event> Events = new List<Event>();
        internal static bool IsInitialized { get; private set; }

        public static Setup.Settings SettingsGA { get; private set; } = new Setup.Settings();

        internal static void Reset()
        {
            Events.Clear();
            IsInitialized = false;
            SettingsGA = new Setup.Settings();
        }

        public static void Initialize() => IsInitialized = true;

        public static void NewDesignEvent(string eventName, IDictionary<string, object> customFields = null) =>
            Add(new Event { Kind = "design", Id = eventName, Fields = customFields });

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, IDictionary<string, object> customFields) =>
            Add(new Event { Kind = "progression", Id = progression01, Fields = customFields, ProgressionStatus = progressionStatus });

        public static void NewAdEvent(GAAdAction adAction, GAAdType adType, string adSdkName, string adPlacement, GAAdError noAdReason) =>
            Add(new Event { Kind = "ad", Id = adSdkName, AdAction = adAction, AdType = adType, AdPlacement = adPlacement, AdError = noAdReason });

        private static void Add(Event gaEvent)
        {
            if (!IsInitialized)
            {
                Debug.LogWarning($"[GameAnalytics] {gaEvent.Kind} event {gaEvent.Id} dropped: not initialized");
                return;
            }
            Events.Add(gaEvent);
        }
    }
}

namespace GameAnalyticsSDK.Setup
{
    public class Settings
    {
        public bool AllowIDFA;
        public bool AllowIDFV;
    }
}
