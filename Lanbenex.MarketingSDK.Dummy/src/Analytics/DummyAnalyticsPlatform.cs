/*
 * Stands in for an analytics backend by writing each call to the Unity console instead of sending
 * it anywhere. Every Log and SetUserProperty override passes its own method name and its
 * arguments, in parameter order, to Print, which builds one line per call. Initialization
 * completes synchronously inside Initialize. Nothing in this class checks IsInitialized, so events
 * logged before initialization are printed the same way.
 */
using Lanbenex.MarketingSDK.Core.Ads;
using Lanbenex.MarketingSDK.Core.Analytics;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Scripting;

namespace Lanbenex.MarketingSDK.Dummy.Analytics
{
    [Preserve]
    public class DummyAnalyticsPlatform : AnalyticsPlatformBase
    {
        /// <summary>
        /// Assigned when the platform initializes.
        /// </summary>
        public override string PlatformID { get; protected set; }

        /// <summary>
        /// Ready at once: the events are written to the log.
        /// </summary>
        public override void Initialize(bool dataSharable)
        {
            // PlatformID and IsInitialized are both set before InitializeFinished is called, so
            // both already hold while it runs.
            PlatformID = "DummyAnalytics";
            IsInitialized = true;
            InitializeFinished();
        }

        /// <summary>
        /// The dataSharable flag is ignored here and in Initialize, so the output is the same
        /// whether sharing is allowed or not.
        /// </summary>
        public override void DataSharableChanged(bool dataSharable)
        {

        }

        public override void SetUserProperty(string propertyName, string value)
        {
            Print(nameof(SetUserProperty), propertyName, value);
        }

        public override void LogGenericEvent(string key)
        {
            Print(nameof(LogGenericEvent), key);
        }

        public override void LogGenericEventWithParams(string key, Tuple<string, object>[] parameters)
        {
            // The array is passed as one argument, so Print can recognise it and expand it into
            // name=value pairs after the key.
            Print(nameof(LogGenericEventWithParams), key, parameters);
        }

        /// <summary>
        /// Time and parameters may be null; nothing is read, so any value is accepted.
        /// </summary>
        public override void LogLevelEvent(int levelProgressIndex, string levelID, LevelStatus status, float? time, Tuple<string, object>[] parameters = null)
        {
            // A null time or null parameters prints as an empty entry, so the line keeps all five
            // comma-separated slots. The status prints as its enum text.
            Print(nameof(LogLevelEvent), levelProgressIndex, levelID, status, time, parameters);
        }

        public override void LogBannerAdLoadRequestedEvent(string adPlatformID, string adUnitID)
        {
            Print(nameof(LogBannerAdLoadRequestedEvent), adPlatformID, adUnitID);
        }

        public override void LogBannerAdLoadedEvent(string adPlatformID, string adUnitID)
        {
            Print(nameof(LogBannerAdLoadedEvent), adPlatformID, adUnitID);
        }

        public override void LogBannerAdShownEvent(string adSDK, string adUnitID)
        {
            Print(nameof(LogBannerAdShownEvent), adSDK, adUnitID);
        }

        public override void LogBannerAdClickedEvent(string adSDK, string adUnitID)
        {
            Print(nameof(LogBannerAdClickedEvent), adSDK, adUnitID);
        }

        /// <summary>
        /// Impression events carry AdInfo, but nothing from it is read or forwarded.
        /// </summary>
        public override void LogBannerAdImpressionEvent(string adPlatformID, string adUnitID, AdInfo adInfo)
        {
            // adInfo is printed through its ToString text; none of its fields are read one by one.
            Print(nameof(LogBannerAdImpressionEvent), adPlatformID, adUnitID, adInfo);
        }

        public override void LogInterstitialAdLoadRequestedEvent(string adPlatformID, string adUnitID)
        {
            Print(nameof(LogInterstitialAdLoadRequestedEvent), adPlatformID, adUnitID);
        }

        public override void LogInterstitialAdLoadedEvent(string adPlatformID, string adUnitID)
        {
            Print(nameof(LogInterstitialAdLoadedEvent), adPlatformID, adUnitID);
        }

        public override void LogInterstitialAdShownEvent(string adSDK, string adUnitID)
        {
            Print(nameof(LogInterstitialAdShownEvent), adSDK, adUnitID);
        }

        public override void LogInterstitialAdShowFailedEvent(string adSDK, string adUnitID, AdFailReason adFailReason)
        {
            Print(nameof(LogInterstitialAdShowFailedEvent), adSDK, adUnitID, adFailReason);
        }

        public override void LogInterstitialAdClickedEvent(string adSDK, string adUnitID)
        {
            Print(nameof(LogInterstitialAdClickedEvent), adSDK, adUnitID);
        }

        /// <summary>
        /// Missed opportunity events are dropped like all others, so nothing here counts them.
        /// </summary>
        public override void LogInterstitialMissedOpportunityEvent(string adPlatformID, string adUnitID)
        {
            // Logged exactly like the other events; no count or other state is kept between calls.
            Print(nameof(LogInterstitialMissedOpportunityEvent), adPlatformID, adUnitID);
        }

        public override void LogInterstitialAdImpressionEvent(string adPlatformID, string adUnitID, AdInfo adInfo)
        {
            Print(nameof(LogInterstitialAdImpressionEvent), adPlatformID, adUnitID, adInfo);
        }

        public override void LogRewardedAdLoadRequestedEvent(string adPlatformID, string adUnitID)
        {
            Print(nameof(LogRewardedAdLoadRequestedEvent), adPlatformID, adUnitID);
        }

        public override void LogRewardedAdLoadedEvent(string adPlatformID, string adUnitID)
        {
            Print(nameof(LogRewardedAdLoadedEvent), adPlatformID, adUnitID);
        }

        public override void LogRewardedAdShownEvent(string adSDK, string adUnitID, string origin)
        {
            // Rewarded events print origin as a third value, after the SDK and the unit ID.
            Print(nameof(LogRewardedAdShownEvent), adSDK, adUnitID, origin);
        }

        public override void LogRewardedAdShowFailedEvent(string adSDK, string adUnitID, string origin, AdFailReason adFailReason)
        {
            Print(nameof(LogRewardedAdShowFailedEvent), adSDK, adUnitID, origin, adFailReason);
        }

        public override void LogRewardedAdRewardEarnedEvent(string adSDK, string adUnitID, string origin)
        {
            Print(nameof(LogRewardedAdRewardEarnedEvent), adSDK, adUnitID, origin);
        }

        public override void LogRewardedMissedOpportunityEvent(string adPlatformID, string adUnitID, string origin)
        {
            Print(nameof(LogRewardedMissedOpportunityEvent), adPlatformID, adUnitID, origin);
        }

        public override void LogRewardedAdImpressionEvent(string adPlatformID, string adUnitID, string origin, AdInfo adInfo)
        {
            Print(nameof(LogRewardedAdImpressionEvent), adPlatformID, adUnitID, origin, adInfo);
        }

        /// <summary>
        /// Joins the values with ", " after the event name. A value of type Tuple&lt;string,
        /// object&gt;[] is flattened into name=value pairs, and any other value goes to string.Join
        /// as it is, where null becomes empty. For example, LogGenericEventWithParams("win") with
        /// the tuples level→3 and stars→2 logs "[DummyAnalytics] LogGenericEventWithParams win,
        /// level=3, stars=2".
        /// </summary>
        private static void Print(string eventName, params object[] values)
        {
            // A null parameters array fails the type test and prints as an empty entry, not as
            // pairs. A null Item2 prints as nothing after "=".
            Debug.Log($"[DummyAnalytics] {eventName} {string.Join(", ", values.Select(v => v is Tuple<string, object>[] parameters ? string.Join(", ", parameters.Select(p => p.Item1 + "=" + p.Item2)) : v))}");
        }
    }
}
