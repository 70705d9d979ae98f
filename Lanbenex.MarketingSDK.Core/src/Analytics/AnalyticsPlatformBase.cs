/*
 * Defines what each analytics backend must provide for AnalyticsManager: one abstract method per
 * event type and an IsInitialized flag. The manager reads that flag to decide whether to call a
 * platform directly or cache the call for later. Shared event names and parameter names are
 * provided as constants for subclasses. The manager assigns MonoHandler and Settings and then
 * calls Initialize. The subclass reports the outcome through InvokeSDKInitSuccess or
 * InvokeSDKInitFailed. Success sets IsInitialized and then raises OnInitializeFinished, which lets
 * the manager replay the platform's cached events.
 */
using System;
using Lanbenex.MarketingSDK.Core.Ads;
using UnityEngine;

namespace Lanbenex.MarketingSDK.Core.Analytics
{
    public abstract class AnalyticsPlatformBase
    {
        #region Protected variables

        // Generic event key
        protected const string LevelEventKey = "LevelEvent";
        /// <summary>
        /// These are names a subclass can use when reporting LogLevelEvent's levelProgressIndex,
        /// levelID, status and time.
        /// </summary>
        protected const string LevelProgressIndexKey = "LevelProgressIndex";
        protected const string LevelIDKey = "LevelID";
        protected const string LevelStatusKey = "LevelStatus";
        protected const string LevelTimeKey = "LevelTime";

        // Ad event key
        protected const string BannerAdLoadRequestedKey = "BannerAdLoadRequested";
        protected const string BannerAdLoadedKey = "BannerAdLoaded";
        protected const string BannerAdShownKey = "BannerAdShown";
        protected const string BannerAdClickedKey = "BannerAdClicked";
        protected const string BannerAdImpressionKey = "BannerAdImpression";
        protected const string InterstitialAdLoadRequestedKey = "InterstitialAdLoadRequested";
        protected const string InterstitialAdLoadedKey = "InterstitialAdLoaded";
        protected const string InterstitialAdShownKey = "InterstitialAdShown";
        protected const string InterstitialAdShowFailedKey = "InterstitialAdShowFailed";
        protected const string InterstitialAdClickedKey = "InterstitialAdClicked";
        /// <summary>
        /// This one and RewardedMissedOpportunity lack the Key suffix, but their values are event
        /// names like their neighbours.
        /// </summary>
        protected const string InterstitialMissedOpportunity = "InterstitialMissedOpportunity";
        protected const string InterstitialAdImpressionKey = "InterstitialAdImpression";
        protected const string RewardedAdLoadRequestedKey = "RewardedAdLoadRequested";
        protected const string RewardedAdLoadedKey = "RewardedAdLoaded";
        protected const string RewardedAdShownKey = "RewardedAdShown";
        protected const string RewardedAdShowFailedKey = "RewardedAdShowFailed";
        protected const string RewardedAdRewardEarnedKey = "RewardedAdRewardEarned";
        protected const string RewardedMissedOpportunity = "RewardedMissedOpportunity";
        protected const string RewardedAdImpressionKey = "RewardedAdImpression";

        // Ad event parameter name
        protected const string AdFailReasonParamName = "AdFailReason";
        protected const string AdOriginParamName = "AdOrigin";
        protected const string AdNetworkParamName = "Network";
        protected const string AdPlacementParamName = "Placement";
        protected const string AdRevenueParamName = "Revenue";

        #endregion
        #region Public properties

        /// <summary>
        /// AnalyticsManager.GetPlatformID returns this value. The setter is protected, so it is
        /// assigned from inside the class hierarchy.
        /// </summary>
        public abstract string PlatformID { get; protected set; }
        /// <summary>
        /// Starts false, and InvokeSDKInitSuccess is the code here that sets it to true. While it
        /// is false, AnalyticsManager caches this platform's events instead of calling it.
        /// </summary>
        public bool IsInitialized { get; protected set; }
        /// <summary>
        /// Both have internal setters. AnalyticsManager fills them in before calling Initialize, so
        /// they are available during startup.
        /// </summary>
        protected internal MonoBehaviour MonoHandler { get; internal set; }
        protected internal Settings Settings { get; internal set; }

        #endregion
        #region Public events

        // Initialize callback
        public event Action OnInitializeFinished;
        #endregion
        #region Public methods

        /// <summary>
        /// Called for every platform AnalyticsManager creates from the settings.
        /// </summary>
        public abstract void Initialize(bool dataSharable);

        /// <summary>
        /// AnalyticsManager calls this on every created platform whenever the data-sharing flag
        /// changes, whether or not the platform has finished initializing.
        /// </summary>
        public abstract void DataSharableChanged(bool dataSharable);
        #endregion

        public abstract void SetUserProperty(string propertyName, string value);

        public abstract void LogGenericEvent(string key);

        /// <summary>
        /// The manager passes an array here, which can be null.
        /// </summary>
        public abstract void LogGenericEventWithParams(string key, params Tuple<string, object>[] parameters);

        /// <summary>
        /// time and parameters may both arrive as null.
        /// </summary>
        public abstract void LogLevelEvent(int levelProgressIndex, string levelID, LevelStatus status, float? time, Tuple<string, object>[] parameters = null);
        public abstract void LogBannerAdLoadRequestedEvent(string adPlatformID, string adUnitID);

        public abstract void LogBannerAdLoadedEvent(string adPlatformID, string adUnitID);

        public abstract void LogBannerAdShownEvent(string adPlatformID, string adUnitID);

        public abstract void LogBannerAdClickedEvent(string adPlatformID, string adUnitID);

        public abstract void LogBannerAdImpressionEvent(string adPlatformID, string adUnitID, AdInfo adInfo);

        public abstract void LogInterstitialAdLoadRequestedEvent(string adPlatformID, string adUnitID);

        public abstract void LogInterstitialAdLoadedEvent(string adPlatformID, string adUnitID);

        public abstract void LogInterstitialAdShownEvent(string adPlatformID, string adUnitID);

        public abstract void LogInterstitialAdShowFailedEvent(string adPlatformID, string adUnitID, AdFailReason adFailReason);

        public abstract void LogInterstitialAdClickedEvent(string adPlatformID, string adUnitID);

        public abstract void LogInterstitialMissedOpportunityEvent(string adPlatformID, string adUnitID);

        public abstract void LogInterstitialAdImpressionEvent(string adPlatformID, string adUnitID, AdInfo adInfo);

        public abstract void LogRewardedAdLoadRequestedEvent(string adPlatformID, string adUnitID);

        public abstract void LogRewardedAdLoadedEvent(string adPlatformID, string adUnitID);

        public abstract void LogRewardedAdShownEvent(string adPlatformID, string adUnitID, string origin);

        public abstract void LogRewardedAdShowFailedEvent(string adPlatformID, string adUnitID, string origin, AdFailReason adFailReason);

        public abstract void LogRewardedAdRewardEarnedEvent(string adPlatformID, string adUnitID, string origin);

        public abstract void LogRewardedMissedOpportunityEvent(string adPlatformID, string adUnitID, string origin);

        public abstract void LogRewardedAdImpressionEvent(string adPlatformID, string adUnitID, string origin, AdInfo adInfo);

        #region Protected methods

        /// <summary>
        /// With no subscribers, nothing happens. With the manager subscribed, this triggers the
        /// replay of the platform's cached events.
        /// </summary>
        protected void InitializeFinished()
        {
            // Notify initialize finished
            if (OnInitializeFinished != null)
            {
                OnInitializeFinished();
            }
        }

        /// <summary>
        /// A platform whose SDK reports that it started: marks it initialized, then replays what was cached for it.
        /// </summary>
        protected void InvokeSDKInitSuccess(AnalyticsPlatformBase platform)
        {
            // Set before the event is raised, so from then on the manager's Log methods call this
            // platform directly instead of adding to its cacher. This acts on the platform
            // argument, which need not be this instance.
            platform.IsInitialized = true;
            platform.InitializeFinished();
        }

        /// <summary>
        /// A platform whose SDK could not start: logged; the platform stays uninitialized and its events stay cached.
        /// </summary>
        protected void InvokeSDKInitFailed(AnalyticsPlatformBase platform, string message)
        {
            // The argument's runtime type name is used as the log prefix, for example
            // [DummyAnalyticsPlatform]. OnInitializeFinished is not raised.
            Debug.LogError($"[{platform.GetType().Name}] initialization failed: {message}");
        }
        #endregion

        /// <summary>
        /// The default does nothing. The manager forwards every pause and resume here, so only
        /// platforms that need to react have to override it.
        /// </summary>
        public virtual void OnApplicationPause(bool pause)
        {

        }
    }
}
