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
        private readonly string MaxSdkKey;
        private readonly string BannerAdUnitID;
        private readonly string InterstitialAdUnitID;
        private readonly string RewardedAdUnitID;
        private readonly Vector2 BannerPhoneSize;
        private readonly Vector2 BannerTabletSize;

        public override string PlatformID { get; protected set; }

        private bool _dataSharable;

        /// <summary>
        /// Key, user id and privacy flags are set before InitializeSdk. The init callback is
        /// subscribed before that call as well, so OnPlatformInitialized is not missed if MAX
        /// reports completion right away.
        /// </summary>
        public override void Initialize(bool dataSharable)
        {
            base.Initialize(dataSharable);
            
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

            MaxSdk.InitializeSdk();
        }
        
        private void OnSdkInitializedEvent( MaxSdkBase.SdkConfiguration sdkConfiguration )
        {
            OnPlatformInitialized();
        }

        public override void DataSharableChanged(bool dataSharable)
        {
            base.DataSharableChanged(dataSharable);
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
        /// NetworkName fills both AdPlatformID and AdPlatform. AdUnitName carries the MAX ad unit
        /// identifier.
        /// </summary>
        private Core.Ads.AdInfo ConvertAdInfo(MaxSdkBase.AdInfo adInfo)
        {
            return new Core.Ads.AdInfo
            {
                AdPlatformID = adInfo.NetworkName,
                AdUnitName = adInfo.AdUnitIdentifier,
                CreativeIdentifier = adInfo.CreativeIdentifier,
                Placement = adInfo.Placement,
                Revenue = adInfo.Revenue,
                AdPlatform = adInfo.NetworkName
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
            
            base.LoadBanner();
            Debug.Log("Applovin Banner Ad loading start requested.");
            
            // Banners are automatically sized to 320x50 on phones and 728x90 on tablets
            // You may call the utility method MaxSdkUtils.isTablet() to help with view sizing adjustments
            MaxSdk.CreateBanner( BannerAdUnitID, MaxSdkBase.BannerPosition.BottomCenter);
            // Makes the area of the banner view that the ad does not cover transparent.
            MaxSdk.SetBannerBackgroundColor(BannerAdUnitID, Color.clear);
            
            MaxSdkCallbacks.Banner.OnAdClickedEvent += OnBannerAdClickedEvent;
            MaxSdkCallbacks.Banner.OnAdLoadedEvent += OnBannerAdLoadedEvent;
            MaxSdkCallbacks.Banner.OnAdLoadFailedEvent += OnBannerAdLoadFailedEvent;
            MaxSdkCallbacks.Banner.OnAdRevenuePaidEvent += OnBannerRevenuePaidEvent;
        }

        public override void ShowBanner()
        {
            // Auto refresh starts on show and stops on hide, so refreshing only runs while the
            // banner is visible.
            MaxSdk.StartBannerAutoRefresh(BannerAdUnitID);
            MaxSdk.ShowBanner(BannerAdUnitID);
            base.ShowBanner();
        }

        public override void HideBanner()
        {
            MaxSdk.StopBannerAutoRefresh(BannerAdUnitID);
            MaxSdk.HideBanner(BannerAdUnitID);
            base.HideBanner();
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
            OnBannerAdClicked(adInfo.NetworkName, adUnitId);
            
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
            OnBannerAdLoaded(adInfo.NetworkName, adUnitID);
        }
        private void OnBannerAdLoadFailedEvent(string adUnitID, MaxSdkBase.ErrorInfo errorInfo)
        {
            Debug.Log($"Applovin Banner Ad load failed!\n Ad unit id: {adUnitID}\n Error: {errorInfo.MediatedNetworkErrorMessage}");

            // The logged error combines the unit id with the MAX error message, while the console
            // line prints the mediated network message instead.
            var adEventValues = new AdEventValues { errorMessage = $"Failed to load banner ad. {adUnitID}:{errorInfo.Message}", adPlatformID = errorInfo.MediatedNetworkName, adUnitID = adUnitID};
            LogAdEvent(AdEventType.LoadFailed, adEventValues);
            OnBannerAdLoadFailed(errorInfo.MediatedNetworkName, adUnitID);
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
            OnBannerAdImpression(adInfo.NetworkName, adUnitID, ConvertAdInfo(adInfo));
            LogImpressionRevenue(eventValues, partnerValues);
        }

        public override void LoadInterstitial()
        {
            base.LoadInterstitial();
            Debug.Log("Applovin Interstitial Ad loading start requested.");
            
            MaxSdk.LoadInterstitial(InterstitialAdUnitID);
            
            MaxSdkCallbacks.Interstitial.OnAdLoadedEvent += OnInterstitialLoadedEvent;
            MaxSdkCallbacks.Interstitial.OnAdLoadFailedEvent += OnInterstitialLoadFailedEvent;
            MaxSdkCallbacks.Interstitial.OnAdDisplayedEvent += OnInterstitialDisplayedEvent;
            MaxSdkCallbacks.Interstitial.OnAdDisplayFailedEvent += OnInterstitialAdFailedToDisplayEvent;
            MaxSdkCallbacks.Interstitial.OnAdHiddenEvent += OnInterstitialHiddenEvent;
            MaxSdkCallbacks.Interstitial.OnAdClickedEvent += OnInterstitialClickedEvent;
            MaxSdkCallbacks.Interstitial.OnAdRevenuePaidEvent += OnInterstitialRevenuePaidEvent;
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
            OnInterstitialAdLoaded(adInfo.NetworkName, adUnitId );
        } 
        private void OnInterstitialLoadFailedEvent(string adUnitId, MaxSdkBase.ErrorInfo errorInfo)
        {
            Debug.Log($"Applovin Interstitial Ad load failed!\n Ad unit id: {adUnitId}\n Error: {errorInfo.MediatedNetworkErrorMessage}");

            var adEventValues = new AdEventValues { errorMessage = errorInfo.MediatedNetworkErrorMessage, adPlatformID = errorInfo.MediatedNetworkName, adUnitID = adUnitId };
            LogAdEvent(AdEventType.LoadFailed, adEventValues);
        }  
        private void OnInterstitialDisplayedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log($"Applovin Interstitial Ad displayed!\n Ad unit id: {adUnitId}\nAd info: {adInfo.NetworkName}");

            // needInterstitialLock is true on display and false again on dismissal, and the two
            // events come in pairs.
            var adEventValues = new AdEventValues { adPlatformID = adInfo.NetworkName, adUnitID = adUnitId, needInterstitialLock = true, adInfo = ConvertAdInfo(adInfo)};
            LogAdEvent(AdEventType.Shown, adEventValues);
            OnInterstitialAdShow();
        }
        
        private void OnInterstitialAdFailedToDisplayEvent(string adUnitId, MaxSdkBase.ErrorInfo errorInfo, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log($"Applovin Interstitial Ad failed to display! Created button ad unit ID is {adUnitId}");
            
            var adEventValues = new AdEventValues { errorMessage = errorInfo.MediatedNetworkErrorMessage, adPlatformID = adInfo.NetworkName, adUnitID = adUnitId, adInfo = ConvertAdInfo(adInfo)};
            LogAdEvent(AdEventType.ShowFailed, adEventValues);
            
            // A failed show starts a new load so that a later show has an ad to use.
            LoadInterstitial();
        } 
        private void OnInterstitialHiddenEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log($"Applovin Interstitial Ad dismissed! Created button ad unit ID is {adUnitId}");
            
            var adEventValues = new AdEventValues { adPlatformID = adInfo.NetworkName, adUnitID = adUnitId, needInterstitialLock = false, adInfo = ConvertAdInfo(adInfo)};
            LogAdEvent(AdEventType.Dismissed, adEventValues);
            
            OnInterstitialAdDismissed();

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
            
            OnInterstitialAdImpression(adInfo.NetworkName, adUnitId, ConvertAdInfo(adInfo));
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
            base.LoadRewarded();
            Debug.Log("Applovin Rewarded Ad loading start requested.");
            
            MaxSdk.LoadRewardedAd(RewardedAdUnitID);
            
            MaxSdkCallbacks.Rewarded.OnAdLoadedEvent += OnRewardedAdLoadedEvent;
            MaxSdkCallbacks.Rewarded.OnAdLoadFailedEvent += OnRewardedAdLoadFailedEvent;
            MaxSdkCallbacks.Rewarded.OnAdDisplayedEvent += OnRewardedAdDisplayedEvent;
            MaxSdkCallbacks.Rewarded.OnAdDisplayFailedEvent += OnRewardedAdFailedToDisplayEvent;
            MaxSdkCallbacks.Rewarded.OnAdHiddenEvent += OnRewardedAdHiddenEvent;
            MaxSdkCallbacks.Rewarded.OnAdClickedEvent += OnRewardedAdClickedEvent;
            MaxSdkCallbacks.Rewarded.OnAdRevenuePaidEvent += OnRewardedRevenuePaidEvent;
            MaxSdkCallbacks.Rewarded.OnAdReceivedRewardEvent += OnRewardedAdReceivedRewardEvent;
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
            OnRewardedAdLoaded(adInfo.NetworkName, adUnitId );
        } 
        private void OnRewardedAdLoadFailedEvent(string adUnitId, MaxSdkBase.ErrorInfo errorInfo)
        {
            Debug.Log($"Applovin Rewarded Ad load failed!\n Ad unit id: {adUnitId}\n Error: {errorInfo.MediatedNetworkErrorMessage}");
            
            var adEventValues = new AdEventValues { errorMessage = errorInfo.MediatedNetworkErrorMessage, adPlatformID = errorInfo.MediatedNetworkName, adUnitID = adUnitId };
            LogAdEvent(AdEventType.LoadFailed, adEventValues);
        }  
        private void OnRewardedAdDisplayedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log($"Applovin Rewarded Ad displayed!\n Ad unit id: {adUnitId}\nAd info: {adInfo.NetworkName}");

            var adEventValues = new AdEventValues { adPlatformID = adInfo.NetworkName, adUnitID = adUnitId, needInterstitialLock = true, adInfo = ConvertAdInfo(adInfo) };
            LogAdEvent(AdEventType.Shown, adEventValues);
            OnRewardedAdShow();
        }
        
        private void OnRewardedAdFailedToDisplayEvent(string adUnitId, MaxSdkBase.ErrorInfo errorInfo, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log($"Applovin Rewarded Ad failed to display! Created button ad unit ID is {adUnitId}");
            
            var adEventValues = new AdEventValues { errorMessage = errorInfo.MediatedNetworkErrorMessage, adPlatformID = adInfo.NetworkName, adUnitID = adUnitId, adInfo = ConvertAdInfo(adInfo)};
            LogAdEvent(AdEventType.ShowFailed, adEventValues);
            
            LoadRewarded();
        } 
        private void OnRewardedAdHiddenEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log($"Applovin Rewarded Ad dismissed! Created button ad unit ID is {adUnitId}");
            
            var adEventValues = new AdEventValues { adPlatformID = adInfo.NetworkName, adUnitID = adUnitId, needInterstitialLock = false, adInfo = ConvertAdInfo(adInfo)};
            LogAdEvent(AdEventType.Dismissed, adEventValues);
            
            // The reward flag is passed to the dismiss handler and then reset. This way the next
            // rewarded ad starts as not earned, and the reward callback sets it true again.
            OnRewardedAdDismissed(CurrentRewardEarned, adInfo.NetworkName, adUnitId);
            CurrentRewardEarned = false;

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
                origin = CurrentOrigin,
                adInfo = ConvertAdInfo(adInfo)
            };
            // The flag is set before the event is logged. The dismiss handler reads it later, even
            // though the reward callback may arrive before the ad is hidden.
            CurrentRewardEarned = true;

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
            
            // CurrentOrigin ties the impression to the place in the game that requested the
            // rewarded ad.
            OnRewardedAdImpression(adInfo.NetworkName, adUnitId, CurrentOrigin, ConvertAdInfo(adInfo));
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
    }
}
