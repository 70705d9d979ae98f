/*
 * A ScriptableObject asset that gathers the settings the SDK reads: the SDKConfigs keys, the
 * chosen platform implementations (stored as type-name strings), UI prefabs, logging, test
 * switches, feature toggles and internet-check parameters. It is created from the Unity asset menu
 * and edited in the inspector. Storing types as strings lets the asset name an implementation
 * without referencing it directly.
 */
using System.Collections.Generic;
using UnityEngine;

using Lanbenex.MarketingSDK.Core.Ads;
using Lanbenex.MarketingSDK.Core.Analytics;
using Lanbenex.MarketingSDK.Core.AppTracking;
using Lanbenex.MarketingSDK.Core.RemoteConfig;
using Lanbenex.MarketingSDK.Core.UI;
using Lanbenex.MarketingSDK.Core.Utilities;

namespace Lanbenex.MarketingSDK.Core
{
    /// <summary>
    /// Adds an asset-menu entry that creates a new asset named MarketingSDKSettings.
    /// </summary>
    [CreateAssetMenu(menuName = "LanbeNex/Marketing/SDK Settings", fileName = "MarketingSDKSettings")]
    public class Settings : ScriptableObject
    {
        
        [Header("Keys to Setup OnBoarding")]
        public SDKConfigs SDKConfigs;

        /// <summary>
        /// Unlike the other selectors this is an array, so several analytics platforms can be named
        /// at once; the attribute carries the base type the names belong to.
        /// </summary>
        [Header("Platforms"), TypeSelector(typeof(AnalyticsPlatformBase))]
        public string[] AnalyticsPlatformTypeName;
        [TypeSelector(typeof(AdPlatformBase))]
        public string AdPlatformTypeName;
        [TypeSelector(typeof(AppTrackingPlatformBase))]
        public string AppTrackingPlatformTypeName;
        [TypeSelector(typeof(RemoteConfigPlatformBase))]
        public string RemoteConfigPlatformTypeName;
        /// <summary>
        /// SDKPlatformSetBase declares getters for the same four kinds of names as the fields
        /// above, so one set type can supply them all.
        /// </summary>
        [Header("{ platform_set }"), TypeSelector(typeof(SDKPlatformSetBase))]
        public string SDKPlatformSetTypeName;

        [Header("UI")]
        public PrivacyPolicyPanel PrivacyPolicyPanelPrefab;
        public InfoDialogPanel InfoDialogPanelPrefab;
        public DummyBannerAd DummyBannerAdPrefab;
        public DummyInterstitialAd DummyInterstitialAdPrefab;
        public DummyRewardedAd DummyRewardedAdPrefab;

        [Header("Log Settings")]
        public LogLevel LogLevel;
        /// <summary>
        /// No initializer, so a new asset starts at Sandbox, the zero value.
        /// </summary>
        public MLAdjustEnvironment AdjustEnvironment;

        [Header("Test Settings")]
        public bool ShowDummyAds;
        public bool DiscardInterstitialCooldown;
        /// <summary>
        /// Range limits the inspector slider to 0..1.
        /// </summary>
        [Range(0, 1)]
        public float InfoDialogVerticalPosition;
        public bool ShowInfoForUnavailableRewarded;

        [Header("Test (DEBUG) (WARNING!! Don't check this if the game will be published!!")]
        public bool DiscardConsentPanel;

        [Header("SDK")]
        public bool DebugMode;
        public string BundleVersion;
        public string SDKEnvironment;
        public SDKTheme SDKTheme;
        /// <summary>
        /// These three toggles default to true on a new asset; the other bools default to false.
        /// </summary>
        public bool AdsActive = true;
        public bool AnalyticsActive = true;
        public bool AppTrackingActive = true;
        public bool TrackAdInfo;
        public float MissedRewardedOpportunityCooldown = 60f;
        public bool ShowCustomATTDialog;
        public bool EditorAllowShowATTDialog;

        [Header("Internet Check")]
        public InternetCheckMethod InternetCheckMethod;
        public string InternetCheckURL;
        public int PingInternetCheckTimeOut = 5;
        public float InternetCheckingInterval = 1f;

        /// <summary>
        /// Where the consent check asks for the user's country; empty means the geo service's own address.
        /// </summary>
        public string GeoCheckURL;

        /// <summary>
        /// Starts as an empty list, so a fresh asset never holds null here.
        /// </summary>
        [Header("Services")]
        public List<ServiceCredential> ServiceCredentials = new List<ServiceCredential>();
        public bool UseTestModeOnFirstSession;
        public bool DdnaRun;
    }
}
