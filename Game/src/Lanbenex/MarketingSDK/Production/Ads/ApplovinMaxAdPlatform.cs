using System;
using Lanbenex.MarketingSDK.Core;
using Lanbenex.MarketingSDK.Core.Ads;
using Lanbenex.MarketingSDK.Core.Analytics;
using UnityEngine;
using AdInfo = Lanbenex.MarketingSDK.Core.Ads.AdInfo;

namespace Lanbenex.MarketingSDK.Production.Ads
{
    /// <summary>
    /// Wraps AppLovin MAX for banner, interstitial and rewarded ads. It turns MAX callbacks into
    /// base-class notifications, ad events and impression revenue reports.
    /// </summary>
    public class ApplovinMaxAdPlatform : AdPlatformBase
    {
        private readonly string MaxSdkKey = Core.MarketingSDK.Settings.SDKConfigs.ApplovinMaxSdkKey;
#if UNITY_IOS
        private readonly string BannerAdUnitID = Core.MarketingSDK.Settings.SDKConfigs.AppLovinIOSBannerAdUnitId;
        private readonly string InterstitialAdUnitID = Core.MarketingSDK.Settings.SDKConfigs.AppLovinIOSInterstitialAdUnitId;
        private readonly string RewardedAdUnitID = Core.MarketingSDK.Settings.SDKConfigs.AppLovinIOSRewardedVideoAdUnitId;
#else
        private readonly string BannerAdUnitID = Core.MarketingSDK.Settings.SDKConfigs.AppLovinAndroidBannerAdUnitId;
        private readonly string InterstitialAdUnitID = Core.MarketingSDK.Settings.SDKConfigs.AppLovinAndroidInterstitialAdUnitId;
        private readonly string RewardedAdUnitID = Core.MarketingSDK.Settings.SDKConfigs.AppLovinAndroidRewardedVideoAdUnitId;
#endif
        private readonly Vector2 BannerPhoneSize = new Vector2(320, 50);
        private readonly Vector2 BannerTabletSize = new Vector2(728, 90);

        private bool IsBannerLoaded;

        public override string PlatformID { get; protected set; }

        private bool _dataSharable;

        /// <summary>
        /// Key, user id and privacy flags are set before InitializeSdk. The callbacks are
        /// subscribed before that call as well, once, so InitializeFinished is not missed if MAX
        /// reports completion right away and no load adds a second handler.
        /// </summary>
        public override void Initialize(bool dataSharable)
        {
            PlatformID = "applovin";
 
            Debug.Log( "Applovin Initialization starting..." );
            _dataSharable = dataSharable;
            MaxSdk.SetSdkKey( MaxSdkKey );
            
            MaxSdk.SetUserId( MarketingSDK.Core.MarketingSDK.PlayerID );
            // Both privacy flags are the inverse of dataSharable: without consent the user is
            // marked age-restricted and do-not-sell.
            MaxSdk.SetIsAgeRestrictedUser( !dataSharable );
            MaxSdk.SetDoNotSell( !dataSharable );
            
            MaxSdkCallbacks.OnSdkInitializedEvent += OnSdkInitializedEvent;
            MaxSdkCallbacks.Banner.OnAdClickedEvent += OnBannerAdClickedEvent;
            MaxSdkCallbacks.Banner.OnAdLoadedEvent += OnBannerAdLoadedEvent;
            MaxSdkCallbacks.Banner.OnAdLoadFailedEvent += OnBannerAdLoadFailedEvent;
            MaxSdkCallbacks.Banner.OnAdRevenuePaidEvent += OnBannerRevenuePaidEvent;
            MaxSdkCallbacks.Interstitial.OnAdLoadedEvent += OnInterstitialLoadedEvent;
            MaxSdkCallbacks.Interstitial.OnAdLoadFailedEvent += OnInterstitialLoadFailedEvent;
            MaxSdkCallbacks.Interstitial.OnAdDisplayedEvent += OnInterstitialDisplayedEvent;
            MaxSdkCallbacks.Interstitial.OnAdDisplayFailedEvent += OnInterstitialAdFailedToDisplayEvent;
            MaxSdkCallbacks.Interstitial.OnAdHiddenEvent += OnInterstitialHiddenEvent;
            MaxSdkCallbacks.Interstitial.OnAdClickedEvent += OnInterstitialClickedEvent;
            MaxSdkCallbacks.Interstitial.OnAdRevenuePaidEvent += OnInterstitialRevenuePaidEvent;
            MaxSdkCallbacks.Rewarded.OnAdLoadedEvent += OnRewardedAdLoadedEvent;
            MaxSdkCallbacks.Rewarded.OnAdLoadFailedEvent += OnRewardedAdLoadFailedEvent;
            MaxSdkCallbacks.Rewarded.OnAdDisplayedEvent += OnRewardedAdDisplayedEvent;
            MaxSdkCallbacks.Rewarded.OnAdDisplayFailedEvent += OnRewardedAdFailedToDisplayEvent;
            MaxSdkCallbacks.Rewarded.OnAdHiddenEvent += OnRewardedAdHiddenEvent;
            MaxSdkCallbacks.Rewarded.OnAdClickedEvent += OnRewardedAdClickedEvent;
            MaxSdkCallbacks.Rewarded.OnAdRevenuePaidEvent += OnRewardedRevenuePaidEvent;
            MaxSdkCallbacks.Rewarded.OnAdReceivedRewardEvent += OnRewardedAdReceivedRewardEvent;

            MaxSdk.InitializeSdk();
        }
        
        private void OnSdkInitializedEvent( MaxSdkBase.SdkConfiguration sdkConfiguration )
        {
            InitializeFinished();
        }

        public override void DataSharableChanged(bool dataSharable)
        {
            // The same inverse flags as at Initialize are reapplied, so MAX follows the current
            // consent value.
            _dataSharable = dataSharable;
            
            MaxSdk.SetIsAgeRestrictedUser( !dataSharable );
            MaxSdk.SetDoNotSell( !dataSharable );
        }

        public override void ShowDebugger()
        {
            MaxSdk.ShowMediationDebugger();
        }
        
        /// <summary>
        /// NetworkName is the mediated network that filled the ad. AdUnitID carries the MAX ad unit
        /// identifier.
        /// </summary>
        private Core.Ads.AdInfo ConvertAdInfo(MaxSdkBase.AdInfo adInfo)
        {
            return new Core.Ads.AdInfo
            {
                NetworkName = adInfo.NetworkName,
                AdUnitID = adInfo.AdUnitIdentifier,
                CreativeID = adInfo.CreativeIdentifier,
                Placement = adInfo.Placement,
                Revenue = adInfo.Revenue
            };
        }

        public override void LoadBanner()
        {
            // An already loaded banner is stopped and destroyed before CreateBanner is called
            // again for the same unit id.
            if (IsBannerLoaded)
            {
                MaxSdk.StopBannerAutoRefresh(BannerAdUnitID);
                MaxSdk.DestroyBanner(BannerAdUnitID);
            }
            
            BannerLoadRequested(BannerAdUnitID);
            Debug.Log("Applovin Banner Ad loading start requested.");
            
            // Banners are automatically sized to 320x50 on phones and 728x90 on tablets
            // You may call the utility method MaxSdkUtils.isTablet() to help with view sizing adjustments
            MaxSdk.CreateBanner( BannerAdUnitID, MaxSdkBase.BannerPosition.BottomCenter);
            // Makes the area of the banner view that the ad does not cover transparent.
            MaxSdk.SetBannerBackgroundColor(BannerAdUnitID, Color.clear);
        }

        public override void ShowBanner()
        {
            // Auto refresh starts on show and stops on hide, so refreshing only runs while the
            // banner is visible.
            MaxSdk.StartBannerAutoRefresh(BannerAdUnitID);
            MaxSdk.ShowBanner(BannerAdUnitID);
            BannerShowed(BannerAdUnitID);
        }

        public override void HideBanner()
        {
            MaxSdk.StopBannerAutoRefresh(BannerAdUnitID);
            MaxSdk.HideBanner(BannerAdUnitID);
        }

        /// <summary>
        /// Returns the configured banner height scaled by screen density. For example, a phone
        /// height of 50 at density 3 gives 150.
        /// </summary>
        public override float GetBannerHeight()
        {
            float dpi = MaxSdkUtils.GetScreenDensity();
            float bannerHeight = MaxSdkUtils.IsTablet() ? BannerTabletSize.y : BannerPhoneSize.y;
            return bannerHeight * dpi;
        }

        private void OnBannerAdClickedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log($"Applovin Banner Ad clicked!\nAd unit id: {adUnitId}\nAd info: {adInfo.NetworkName}");
            BannerClicked(adUnitId);
            
            var adEventValues = new AdEventValues
            {
                adPlatformID = adInfo.NetworkName,
                adUnitID = adUnitId,
            };
            LogAdEvent(AdEventType.Clicked, adEventValues);
        }
        private void OnBannerAdLoadedEvent(string adUnitID, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log($"Applovin Banner Ad loaded!\n Ad unit id: {adUnitID}\nAd info: {adInfo.NetworkName}");

            var adEventValues = new AdEventValues
            {
                adPlatformID = adInfo.NetworkName,
                adUnitID = adUnitID
            };
            LogAdEvent(AdEventType.Loaded, adEventValues);
            // The ad event is logged before the base class is told the banner loaded.
            IsBannerLoaded = true;
            BannerLoadFinished(adUnitID, true);
        }
        private void OnBannerAdLoadFailedEvent(string adUnitID, MaxSdkBase.ErrorInfo errorInfo)
        {
            Debug.Log($"Applovin Banner Ad load failed!\n Ad unit id: {adUnitID}\n Error: {errorInfo.MediatedNetworkErrorMessage}");

            // The logged error combines the unit id with the MAX error message, while the console
            // line prints the mediated network message instead.
            var adEventValues = new AdEventValues { errorMessage = $"Failed to load banner ad. {adUnitID}:{errorInfo.Message}", adPlatformID = errorInfo.MediatedNetworkName, adUnitID = adUnitID};
            LogAdEvent(AdEventType.LoadFailed, adEventValues);
            BannerLoadFinished(adUnitID, false);
        } 
        /// <summary>
        /// Reports banner revenue in USD. The unit id is sent as "unit/creative/placement", e.g.
        /// "u1/c9/menu". The double-to-decimal cast throws for NaN, infinity or out-of-range
        /// values.
        /// </summary>
        private void OnBannerRevenuePaidEvent(string adUnitID, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log($"Applovin Banner Ad revenue paid!\n Ad unit id: {adUnitID}\nAd info: {adInfo.NetworkName}");
           
            var eventValues = new AdRevenueEventValues
            {
                adPlatformID = adInfo.NetworkName,
                adUnitID = $"{adUnitID}/{adInfo.CreativeIdentifier}/{adInfo.Placement}",
                currency = "USD",
                value = (decimal)adInfo.Revenue
            };

            // For banners the partner ad id is the creative identifier, whereas interstitial and
            // rewarded use the ad unit id.
            var partnerValues = new PartnerValues
            {
                partnerName = PlatformID,
                partnerApplicationID = "applovin",
                partnerApplicationVersion = MaxSdk.Version,
                partnerAdID = adInfo.CreativeIdentifier
            };
            
            // The base impression callback runs before the revenue is logged.
            BannerImpression(adUnitID, ConvertAdInfo(adInfo));
            LogImpressionRevenue(eventValues, partnerValues);
        }

        public override void LoadInterstitial()
        {
            InterstitialLoadRequested(InterstitialAdUnitID);
            Debug.Log("Applovin Interstitial Ad loading start requested.");
            
            MaxSdk.LoadInterstitial(InterstitialAdUnitID);
        }
        private void OnInterstitialLoadedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log($"Applovin Interstitial Ad loaded!\n Ad unit id: {adUnitId}\nAd info: {adInfo.NetworkName}");
            
            var adEventValues = new AdEventValues
            {
                adPlatformID = adInfo.NetworkName,
                adUnitID = adUnitId
            };
            LogAdEvent(AdEventType.Loaded, adEventValues);
            InterstitialLoadFinished(adUnitId, true);
        } 
        private void OnInterstitialLoadFailedEvent(string adUnitId, MaxSdkBase.ErrorInfo errorInfo)
        {
            Debug.Log($"Applovin Interstitial Ad load failed!\n Ad unit id: {adUnitId}\n Error: {errorInfo.MediatedNetworkErrorMessage}");

            var adEventValues = new AdEventValues { errorMessage = errorInfo.MediatedNetworkErrorMessage, adPlatformID = errorInfo.MediatedNetworkName, adUnitID = adUnitId };
            LogAdEvent(AdEventType.LoadFailed, adEventValues);
            // The manager retries the load after a growing delay.
            InterstitialLoadFinished(adUnitId, false);
        }  
        private void OnInterstitialDisplayedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log($"Applovin Interstitial Ad displayed!\n Ad unit id: {adUnitId}\nAd info: {adInfo.NetworkName}");

            // needInterstitialLock is true on display and false again on dismissal, and the two
            // events come in pairs.
            var adEventValues = new AdEventValues { adPlatformID = adInfo.NetworkName, adUnitID = adUnitId, needInterstitialLock = true, adInfo = ConvertAdInfo(adInfo)};
            LogAdEvent(AdEventType.Shown, adEventValues);
            InterstitialShowed(adUnitId);
        }
        
        private void OnInterstitialAdFailedToDisplayEvent(string adUnitId, MaxSdkBase.ErrorInfo errorInfo, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log($"Applovin Interstitial Ad failed to display! Created button ad unit ID is {adUnitId}");
            
            var adEventValues = new AdEventValues { errorMessage = errorInfo.MediatedNetworkErrorMessage, adPlatformID = adInfo.NetworkName, adUnitID = adUnitId, adInfo = ConvertAdInfo(adInfo)};
            LogAdEvent(AdEventType.ShowFailed, adEventValues);
            
            // A failed show is reported, then counts as a missed opportunity: the manager runs the
            // caller's callback and starts a new load so that a later show has an ad to use.
            InterstitialShowFinished(adUnitId, false);
            InterstitialMissedOpportunity(adUnitId);
        } 
        private void OnInterstitialHiddenEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log($"Applovin Interstitial Ad dismissed! Created button ad unit ID is {adUnitId}");
            
            var adEventValues = new AdEventValues { adPlatformID = adInfo.NetworkName, adUnitID = adUnitId, needInterstitialLock = false, adInfo = ConvertAdInfo(adInfo)};
            LogAdEvent(AdEventType.Dismissed, adEventValues);
            
            InterstitialShowFinished(adUnitId, true);

            // A shown interstitial is used up, so the next one starts loading as soon as this one
            // is dismissed.
            LoadInterstitial();
        }
        private void OnInterstitialClickedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            var adEventValues = new AdEventValues { adPlatformID = adInfo.NetworkName, adUnitID = adUnitId, adInfo = ConvertAdInfo(adInfo)};
            LogAdEvent(AdEventType.Clicked, adEventValues);
        }
        private void OnInterstitialRevenuePaidEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            var eventValues = new AdRevenueEventValues
            {
                adPlatformID = adInfo.NetworkName,
                adUnitID = $"{adUnitId}/{adInfo.CreativeIdentifier}/{adInfo.Placement}",
                currency = "USD",
                value = (decimal)adInfo.Revenue
            };
            var partnerValues = new PartnerValues
            {
                partnerName = PlatformID,
                partnerApplicationID = "applovin",
                partnerApplicationVersion = MaxSdk.Version,
                partnerAdID = adUnitId
            };
            
            InterstitialImpression(adUnitId, ConvertAdInfo(adInfo));
            LogImpressionRevenue(eventValues, partnerValues);
        }
        public override bool IsInterstitialAvailable()
        {
            return MaxSdk.IsInterstitialReady(InterstitialAdUnitID);
        }

        public override void ShowInterstitial()
        {
            // When no ad is ready, nothing is shown and only a console line is written; no fail
            // event is raised.
            if (MaxSdk.IsInterstitialReady(InterstitialAdUnitID))
            {
                Debug.Log("Applovin Interstitial Ad showed!");
                MaxSdk.ShowInterstitial(InterstitialAdUnitID);
            }
            else
            {
                Debug.Log("Applovin Interstitial Ad is not ready yet.");
            }
        }

        public override void LoadRewarded()
        {
            RewardedLoadRequested(RewardedAdUnitID);
            Debug.Log("Applovin Rewarded Ad loading start requested.");
            
            MaxSdk.LoadRewardedAd(RewardedAdUnitID);
        }
        private void OnRewardedAdLoadedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log($"Applovin Rewarded Ad loaded!\n Ad unit id: {adUnitId}\nAd info: {adInfo.NetworkName}");

            var adEventValues = new AdEventValues
            {
                adPlatformID = adInfo.NetworkName,
                adUnitID = adUnitId,
            };
            LogAdEvent(AdEventType.Loaded, adEventValues);
            RewardedLoadFinished(adUnitId, true);
        } 
        private void OnRewardedAdLoadFailedEvent(string adUnitId, MaxSdkBase.ErrorInfo errorInfo)
        {
            Debug.Log($"Applovin Rewarded Ad load failed!\n Ad unit id: {adUnitId}\n Error: {errorInfo.MediatedNetworkErrorMessage}");
            
            var adEventValues = new AdEventValues { errorMessage = errorInfo.MediatedNetworkErrorMessage, adPlatformID = errorInfo.MediatedNetworkName, adUnitID = adUnitId };
            LogAdEvent(AdEventType.LoadFailed, adEventValues);
            RewardedLoadFinished(adUnitId, false);
        }  
        private void OnRewardedAdDisplayedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log($"Applovin Rewarded Ad displayed!\n Ad unit id: {adUnitId}\nAd info: {adInfo.NetworkName}");

            var adEventValues = new AdEventValues { adPlatformID = adInfo.NetworkName, adUnitID = adUnitId, needInterstitialLock = true, adInfo = ConvertAdInfo(adInfo) };
            LogAdEvent(AdEventType.Shown, adEventValues);
            RewardedShowed(adUnitId);
        }
        
        private void OnRewardedAdFailedToDisplayEvent(string adUnitId, MaxSdkBase.ErrorInfo errorInfo, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log($"Applovin Rewarded Ad failed to display! Created button ad unit ID is {adUnitId}");
            
            var adEventValues = new AdEventValues { errorMessage = errorInfo.MediatedNetworkErrorMessage, adPlatformID = adInfo.NetworkName, adUnitID = adUnitId, adInfo = ConvertAdInfo(adInfo)};
            LogAdEvent(AdEventType.ShowFailed, adEventValues);
            
            RewardedShowFinished(adUnitId, false, false);
            RewardedMissedOpportunity(adUnitId);
        } 
        private void OnRewardedAdHiddenEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log($"Applovin Rewarded Ad dismissed! Created button ad unit ID is {adUnitId}");
            
            var adEventValues = new AdEventValues { adPlatformID = adInfo.NetworkName, adUnitID = adUnitId, needInterstitialLock = false, adInfo = ConvertAdInfo(adInfo)};
            LogAdEvent(AdEventType.Dismissed, adEventValues);
            
            // The reward flag is passed to the dismiss handler and then reset. This way the next
            // rewarded ad starts as not earned, and the reward callback sets it true again.
            RewardedShowFinished(adUnitId, true, IsRewardEarned);
            IsRewardEarned = false;

            LoadRewarded();
        }
        private void OnRewardedAdClickedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            var adEventValues = new AdEventValues { adPlatformID = adInfo.NetworkName, adUnitID = adUnitId, adInfo = ConvertAdInfo(adInfo)};
            LogAdEvent(AdEventType.Clicked, adEventValues);
        }
        private void OnRewardedAdReceivedRewardEvent(string adUnitId, MaxSdkBase.Reward reward, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log($"Applovin Rewarded Ad osAdUnitId is {adUnitId}, adInfo is {adInfo.NetworkName}, rewardType is {adInfo.RevenuePrecision}");
            
            var eventValues = new AdEventValues
            {
                adPlatformID = adInfo.NetworkName,
                adUnitID = $"{adUnitId}/{adInfo.CreativeIdentifier}/{adInfo.Placement}",
                adInfo = ConvertAdInfo(adInfo)
            };
            // The flag is set before the event is logged. The dismiss handler reads it later, even
            // though the reward callback may arrive before the ad is hidden.
            RewardEarned();

            LogAdEvent(AdEventType.RewardEarned, eventValues);
        }
        private void OnRewardedRevenuePaidEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            var eventValues = new AdRevenueEventValues
            {
                adPlatformID = adInfo.NetworkName,
                adUnitID = $"{adUnitId}/{adInfo.CreativeIdentifier}/{adInfo.Placement}",
                currency = "USD",
                value = (decimal)adInfo.Revenue
            };
            var partnerValues = new PartnerValues
            {
                partnerName = PlatformID,
                partnerApplicationID = "applovin",
                partnerApplicationVersion = MaxSdk.Version,
                partnerAdID = adUnitId
            };
            
            // The manager ties the impression to the place in the game that requested the
            // rewarded ad.
            RewardedImpression(adUnitId, ConvertAdInfo(adInfo));
            LogImpressionRevenue(eventValues, partnerValues);
        }

        public override bool IsRewardedAvailable()
        {
            return MaxSdk.IsRewardedAdReady(RewardedAdUnitID);
        }
        
        public override void ShowRewarded()
        {
            if (MaxSdk.IsRewardedAdReady(RewardedAdUnitID))
            {
                Debug.Log("Applovin Rewarded Ad showed!");
                MaxSdk.ShowRewardedAd(RewardedAdUnitID);
            }
            else
            {
                Debug.Log("Applovin Rewarded Ad is not ready yet.");
            }
        }

        /// <summary>
        /// Writes the ad event and its values to the log; the analytics events go through the base's
        /// notifications.
        /// </summary>
        private void LogAdEvent(AdEventType adEventType, AdEventValues values)
        {
            Debug.Log($"Applovin ad event {adEventType}: network {values.adPlatformID}, unit {values.adUnitID}" +
                      (values.errorMessage != null ? $", error {values.errorMessage}" : "") +
                      (values.adInfo != null ? $", revenue {values.adInfo.Revenue}" : "") +
                      $", game locked {values.needInterstitialLock}");
        }

        /// <summary>
        /// Writes what the impression paid and the partner that served it to the log.
        /// </summary>
        private void LogImpressionRevenue(AdRevenueEventValues revenueValues, PartnerValues partnerValues)
        {
            Debug.Log($"Applovin impression revenue: {revenueValues.value} {revenueValues.currency} from {revenueValues.adPlatformID} for {revenueValues.adUnitID}" +
                      $" (partner {partnerValues.partnerName}/{partnerValues.partnerApplicationID} {partnerValues.partnerApplicationVersion}, ad {partnerValues.partnerAdID})");
        }
    }
}
