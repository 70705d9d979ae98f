/*
 * Collects the string names the marketing SDK uses. These cover event names for the native bridge,
 * snake_case ad event names for attribution, the remote config keys it reads, and the analytics
 * event, parameter, ad action and ad type names. Two classes are named SDKEvent: the top-level one
 * and the one nested in SDK, and which one a caller reaches depends on how it qualifies the name.
 * Some values coincide across classes, as "ExperimentID" does for both ExperimentIdLogKey and
 * RemoteConfig_ExperimentID_Key.
 */
namespace Lanbenex.MarketingSDK.Core
{
    /// <summary>
    /// Event names the SDK sends through the native bridge.
    /// </summary>
    public static class SDKEvent
    {
        public const string ConversionUndefined = "ConversionUndefined";
        public const string AdBannerImpression = "AdBannerImpression";
        public const string AdInterstitialImpression = "AdInterstitialImpression";
        public const string AdRewardedImpression = "AdRewardedImpression";
        public const string ExperimentIdLogKey = "ExperimentID";
        public const string ExperimentIdWarningKey = "ExperimentIDWarning";
        public const string RemoteConfigResetData = "RemoteConfigResetData";
        public const string HasRemoteData = "HasRemoteData";
    }

    /// <summary>
    /// Names the SDK hands to the attribution services.
    /// </summary>
    public static class SDK
    {
        /// <summary>
        /// Reads MarketingSDK.Version on each access instead of fixing it as a constant.
        /// </summary>
        public static string SDKVersion => MarketingSDK.Version;

        /// <summary>
        /// Inside SDK an unqualified SDKEvent resolves to this nested class, not the top-level one.
        /// Its impression names differ in form, for example "ad_rewarded_impression" against
        /// "AdRewardedImpression".
        /// </summary>
        public static class SDKEvent
        {
            public const string AdImpression = "ad_impression";
            public const string AdInterstitialImpression = "ad_interstitial_impression";
            public const string AdRewardedImpression = "ad_rewarded_impression";
        }
    }

    /// <summary>
    /// Remote config keys the SDK itself reads.
    /// </summary>
    public static class SDKConstants
    {
        public const string RemoteConfig_ExperimentID_Key = "ExperimentID";
        public const string RemoteConfig_LoadConfigFlag = "LoadConfigFlag";
    }

    /// <summary>
    /// AdLoaded and AdLoadSuccess are separate names with separate values.
    /// </summary>
    public static class AnalyticsEvents
    {
        public const string AdLoadRequest = "AdLoadRequest";
        public const string AdLoaded = "AdLoaded";
        public const string AdLoadSuccess = "AdLoadSuccess";
        public const string AdImpression = "AdImpression";
        public const string AdLoadFail = "AdLoadFail";
    }

    public static class AnalyticsParameters
    {
        public const string AdAction = "AdAction";
        public const string AdPlatform = "AdPlatform";
        public const string AdType = "AdType";
        public const string AdUnitName = "AdUnitName";
        public const string AdOrigin = "AdOrigin";
        public const string AdError = "AdError";
    }

    public static class AnalyticsAdActions
    {
        public const string LoadRequest = "LoadRequest";
        public const string LoadSuccess = "LoadSuccess";
        public const string Impression = "Impression";
        public const string Click = "Click";
        public const string ShowFail = "ShowFail";
        public const string RewardEarned = "RewardEarned";
    }

    /// <summary>
    /// These are the same three ad formats that have impression names in SDKEvent.
    /// </summary>
    public static class AnalyticsAdTypes
    {
        public const string Banner = "Banner";
        public const string Interstitial = "Interstitial";
        public const string Rewarded = "Rewarded";
    }
}
