using Lanbenex.MarketingSDK.Core.Ads;
using Lanbenex.MarketingSDK.Core.Analytics;
using System;
using UnityEngine.Scripting;

namespace Lanbenex.MarketingSDK.Dummy.Analytics
{
    [Preserve]
    public class DummyAnalyticsPlatform : AnalyticsPlatformBase
    {
        /// <summary>
        /// Never assigned here, so it stays null unless the base class sets it.
        /// </summary>
        public override string PlatformID { get; protected set; }

        public override void Initialize(bool dataSharable)
        {

        }

        public override void DataSharableChanged(bool dataSharable)
        {

        }

        public override void SetUserProperty(string propertyName, string value)
        {

        }

        public override void LogGenericEvent(string key)
        {
        }

        public override void LogGenericEventWithParams(string key, Tuple<string, object>[] parameters)
        {
        }

        /// <summary>
        /// Time and parameters may be null; nothing is read, so any value is accepted.
        /// </summary>
        public override void LogLevelEvent(int levelProgressIndex, string levelID, LevelStatus status, float? time, Tuple<string, object>[] parameters = null)
        {
        }

        public override void LogBannerAdLoadRequestedEvent(string adPlatformID, string adUnitID)
        {
        }

        public override void LogBannerAdLoadedEvent(string adPlatformID, string adUnitID)
        {
        }

        public override void LogBannerAdShownEvent(string adSDK, string adUnitID)
        {
        }

        public override void LogBannerAdClickedEvent(string adSDK, string adUnitID)
        {
        }

        /// <summary>
        /// Impression events carry AdInfo, but nothing from it is read or forwarded.
        /// </summary>
        public override void LogBannerAdImpressionEvent(string adPlatformID, string adUnitID, AdInfo adInfo)
        {
        }

        public override void LogInterstitialAdLoadRequestedEvent(string adPlatformID, string adUnitID)
        {
        }

        public override void LogInterstitialAdLoadedEvent(string adPlatformID, string adUnitID)
        {
        }

        public override void LogInterstitialAdShownEvent(string adSDK, string adUnitID)
        {
        }

        public override void LogInterstitialAdShowFailedEvent(string adSDK, string adUnitID, AdFailReason adFailReason)
        {
        }

        public override void LogInterstitialAdClickedEvent(string adSDK, string adUnitID)
        {
        }

        /// <summary>
        /// Missed opportunity events are dropped like all others, so nothing here counts them.
        /// </summary>
        public override void LogInterstitialMissedOpportunityEvent(string adPlatformID, string adUnitID)
        {
        }

        public override void LogInterstitialAdImpressionEvent(string adPlatformID, string adUnitID, AdInfo adInfo)
        {
        }

        public override void LogRewardedAdLoadRequestedEvent(string adPlatformID, string adUnitID)
        {
        }

        public override void LogRewardedAdLoadedEvent(string adPlatformID, string adUnitID)
        {
        }

        public override void LogRewardedAdShownEvent(string adSDK, string adUnitID, string origin)
        {
        }

        public override void LogRewardedAdShowFailedEvent(string adSDK, string adUnitID, string origin, AdFailReason adFailReason)
        {
        }

        public override void LogRewardedAdRewardEarnedEvent(string adSDK, string adUnitID, string origin)
        {
        }

        public override void LogRewardedMissedOpportunityEvent(string adPlatformID, string adUnitID, string origin)
        {
        }

        public override void LogRewardedAdImpressionEvent(string adPlatformID, string adUnitID, string origin, AdInfo adInfo)
        {
        }
    }
}
