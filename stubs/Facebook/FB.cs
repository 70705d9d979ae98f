// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): no Facebook server is reached. Init finishes a frame later,
// as the native SDK answers; the app events logged after Init are kept in order.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        /// <summary>One app event as the SDK received it.</summary>
        internal sealed class AppEvent
        {
            public string Name;
            public float? ValueToSum;
            public Dictionary<string, object> Parameters;
        }

        internal static readonly List<AppEvent> LoggedEvents = new List<AppEvent>();
        internal static string AppId { get; private set; }
        internal static bool InitCalled { get; private set; }
        public static bool IsInitialized { get; private set; }

        internal static void Reset()
        {
            LoggedEvents.Clear();
            AppId = null;
            InitCalled = IsInitialized = false;
            Mobile.AdvertiserTrackingEnabled = null;
        }

        public static void Init(string appId, HideUnityDelegate onHideUnity = null, InitDelegate onInitComplete = null)
        {
            AppId = appId;
            InitCalled = true;
            NativeMessages.Send(() =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        /// <summary>Events logged before Init are refused, as the SDK has no app to log them for.</summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            if (!InitCalled)
            {
                Debug.LogWarning($"[FB] {logEvent} dropped: FB.Init has not been called");
                return;
            }
            LoggedEvents.Add(new AppEvent { Name = logEvent, ValueToSum = valueToSum, Parameters = parameters });
        }

        public static class Mobile
        {
            internal static bool? AdvertiserTrackingEnabled { get; set; }

            public static void SetAdvertiserTrackingEnabled(bool advertiserTrackingEnabled) => AdvertiserTrackingEnabled = advertiserTrackingEnabled;
        }
    }
}
