/*
 * Holds the per-game keys, tokens, ad unit IDs and links that the SDK's third-party services are
 * set up with. It is one serializable class, so Unity can store and edit it inside another asset.
 * Every string starts empty, so an unset key stays an empty string rather than null. Android and
 * iOS variants are kept as separate fields per service.
 */
using UnityEngine;

using System;

namespace Lanbenex.MarketingSDK.Core
{
    [Serializable]
    public class SDKConfigs
    {
        /// <summary>
        /// Set from Application.identifier when the object is constructed. HideInInspector only
        /// hides the field: a public field is still serialized, so a saved value replaces this
        /// default.
        /// </summary>
        [HideInInspector] public string GameID = Application.identifier;
        [HideInInspector] public string PublisherName = "lanbenex";
        
        [Header("Adjust")]
        public string AdjustAppToken = "";
        public string AdjustInterstitialClickEvent = "";
        public string AdjustInterstitialImpressionEvent = "";
        public string AdjustInterstitialMissedOpportunityEvent = "";
        public string AdjustRewardedImpressionEvent = "";
        public string AdjustRewardedMissedOpportunityEvent = "";
        public string AdjustBannerImpressionEvent = "";
        
        [Header("IronSource")]
        public string IronSourceAndroidAppKey = "";
        public string IronSourceIOSAppKey = "";
        
        [Header("AppLovin")]
        public string ApplovinMaxSdkKey = "";
        [Header("AppLovin Banner")]
        public string AppLovinAndroidBannerAdUnitId = "";
        public string AppLovinAndroidInterstitialAdUnitId = "";
        public string AppLovinAndroidRewardedVideoAdUnitId = "";
        [Header("AppLovin Interstitial")]
        public string AppLovinIOSBannerAdUnitId = "";
        public string AppLovinIOSInterstitialAdUnitId = "";
        public string AppLovinIOSRewardedVideoAdUnitId = "";
        
        [Header("Admob")]
        public string AdMobAndroidAppId = "";
        public string AdMobIOSAppId = "";
        
        [Header("Facebook")]
        public string FacebookAppId = "";

        [Header("GameAnalytics")]
        public string GameAnalyticsAndroidGameKey = "";
        public string GameAnalyticsAndroidSecretKey = "";
        [Header("IOS GameAnalytics")]
        public string GameAnalyticsIOSGameKey = "";
        public string GameAnalyticsIOSSecretKey = "";

        [Header("UnityAnalytics")]
        public string UnityCloudProjectId = "";

        /// <summary>
        /// Plain strings; nothing here checks that they are valid URLs.
        /// </summary>
        [Header("Privacy Policy")]
        public string PrivacyPolicyURL = "";
        public string TermsOfUseURL = "";
    }
}
