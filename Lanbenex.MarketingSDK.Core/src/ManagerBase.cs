using System;
using Lanbenex.MarketingSDK.Core.Utilities;
using UnityEngine;

namespace Lanbenex.MarketingSDK.Core
{
    /// <summary>
    /// Base of the SDK's managers. Each lives on its own child of the MarketingSDK object, which calls Initialize()
    /// once every manager exists; the manager then reads its platform choice from Settings (or the platform set it
    /// names) and starts with the session data.
    /// </summary>
    public abstract class ManagerBase : MonoBehaviour
    {
        /// <summary>
        /// The ad choices and load retry tuning. Retries wait min(max interval, multiplier^attempt) seconds.
        /// </summary>
        [Serializable]
        public class DebugSettings
        {
            public float interstitialCooldown;
            public bool useDummyAdPlatform = true;
            public string adPlatformTypeName;
            public bool autoLoadAd = true;
            public int interstitialRetryLimitAttempt = 6;
            public float interstitialMaxRetryInterval = 64f;
            public float interstitialRetryDelayMultiplier = 2f;
            public int rewardedRetryLimitAttempt = 6;
            public float rewardedMaxRetryInterval = 64f;
            public float rewardedRetryDelayMultiplier = 2f;
        }

        /// <summary>
        /// The platforms of the other services; empty names mean their dummy platforms.
        /// </summary>
        [Serializable]
        public class ServicesSettings
        {
            public string[] analyticsPlatformTypeNames;
            public string appTrackingPlatformTypeName;
            public string remoteConfigPlatformTypeName;
        }

        protected DebugSettings debug = new DebugSettings();
        protected ServicesSettings servicesSettings = new ServicesSettings();

        public void Initialize()
        {
            Settings settings = MarketingSDK.Settings;
            SDKPlatformSetBase platformSet = GenericUtilities.CreateInstanceFromTypeName<SDKPlatformSetBase>(settings.SDKPlatformSetTypeName, null);

            debug.adPlatformTypeName = platformSet?.GetAdsPlatformTypeName() ?? settings.AdPlatformTypeName;
            debug.useDummyAdPlatform = settings.ShowDummyAds || string.IsNullOrEmpty(debug.adPlatformTypeName);
            debug.interstitialCooldown = settings.DiscardInterstitialCooldown ? 0f : MarketingSDKRemoteConfigs.InterstitialCooldown;
            servicesSettings.analyticsPlatformTypeNames = platformSet?.GetAnalyticsPlatformTypeNames() ?? settings.AnalyticsPlatformTypeName;
            servicesSettings.appTrackingPlatformTypeName = platformSet?.GetAppTrackingPlatformTypeName() ?? settings.AppTrackingPlatformTypeName;
            servicesSettings.remoteConfigPlatformTypeName = platformSet?.GetRemoteConfigPlatformTypeName() ?? settings.RemoteConfigPlatformTypeName;

            MarketingSDK sdk = GetComponentInParent<MarketingSDK>();
            Initialize(DataSharableUtility.IsDataSharable, sdk.IsFirstSession, sdk.FirstSessionDateTime);
        }

        public abstract void Initialize(bool dataSharable, bool isFirstSession, DateTime firstSessionTime);

        protected abstract void OnDataSharableChanged(bool dataSharable);

        public virtual void OnApplicationPause(bool pause)
        {
        }

        public virtual void OnGUI()
        {
        }

        /// <summary>
        /// Throws when the name resolves to no type, so a misconfigured platform stops its manager's start.
        /// </summary>
        protected Type GetPlatformType(string typeName)
        {
            return Type.GetType(typeName, true);
        }
    }
}
