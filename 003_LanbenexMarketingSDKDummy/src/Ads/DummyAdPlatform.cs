using Lanbenex.MarketingSDK.Core.Ads;
using Lanbenex.MarketingSDK.Core.UI;
using System;
using UnityEngine;
using UnityEngine.Scripting;

namespace Lanbenex.MarketingSDK.Dummy.Ads
{
    /// <summary>
    /// Simulated ad platform that shows placeholder banner, interstitial and rewarded views instead
    /// of real network ads.
    /// </summary>
    [Preserve]
    public class DummyAdPlatform : AdPlatformBase
    {
        public override string PlatformID { get; protected set; }

        private const string BannerAdUnitID = "DummyBanner";

        private const string InterstitialAdUnitID = "DummyInterstitial";

        private const string RewardedAdUnitID = "DummyRewarded";

        /// <summary>
        /// Standard banner sizes: 320x50 on phones, 728x90 on tablets.
        /// </summary>
        private readonly Vector2 BannerPhoneSize = new Vector2(320, 50);
        private readonly Vector2 BannerTabletSize = new Vector2(728, 90);

        private DummyBannerAd _dummyBannerAd;
        private DummyInterstitialAd _dummyInterstitialAd;
        private DummyRewardedAd _dummyRewardedAd;

        /// <summary>
        /// The placeholder objects exist only after this, so show and hide calls made earlier hit
        /// null fields.
        /// </summary>
        public override void Initialize(bool dataSharable)
        {
            CreateDummyAds();
        }

        public override void DataSharableChanged(bool dataSharable)
        {

        }

        private void CreateDummyAds()
        {
            // Each ad view lives on its own new GameObject; calling this twice creates a second
            // set.
            _dummyBannerAd = new GameObject("DummyBannerAd").AddComponent<DummyBannerAd>();
            _dummyInterstitialAd = new GameObject("DummyInterstitialAd").AddComponent<DummyInterstitialAd>();
            _dummyRewardedAd = new GameObject("DummyRewardedAd").AddComponent<DummyRewardedAd>();
        }

        /// <summary>
        /// Loading is a no-op; readiness comes from the placeholder views themselves.
        /// </summary>
        public override void LoadBanner()
        {
        }

        public override void ShowBanner()
        {
            _dummyBannerAd.ShowBanner();
        }

        public override void HideBanner()
        {
            _dummyBannerAd.HideBanner();
        }

        public override float GetBannerHeight()
        {
            // Reports 0 unless the banner exists, is ready and is visible, so layouts reserve
            // space only for a shown banner.
            return (_dummyBannerAd != null && _dummyBannerAd.IsBannerReady && _dummyBannerAd.IsBannerVisible) ? _dummyBannerAd.BannerHeight : 0;
        }

        public override void LoadInterstitial()
        {
        }

        public override bool IsInterstitialAvailable()
        {
            return _dummyInterstitialAd != null && _dummyInterstitialAd.IsReady;
        }

        public override void ShowInterstitial()
        {
            // Showing when not ready does nothing and subscribes nothing, so no close callback
            // follows.
            if (_dummyInterstitialAd != null && _dummyInterstitialAd.IsReady)
            {
                // Subscribed per show and not removed in this file, so repeated shows stack
                // handlers.
                _dummyInterstitialAd.OnAdClosedEvent += DummyInterstitial_OnAdClosedEvent;
                _dummyInterstitialAd.Show();
            }
        }

        public override void LoadRewarded()
        {
        }

        public override bool IsRewardedAvailable()
        {
            return _dummyRewardedAd != null && _dummyRewardedAd.IsReady;
        }

        public override void ShowRewarded()
        {
            if (_dummyRewardedAd != null && _dummyRewardedAd.IsReady)
            {
                // Both handlers unsubscribe both events, so only the first of loaded or closed is
                // reported.
                _dummyRewardedAd.OnAdLoadedEvent += DummyRewarded_OnAdLoadedEvent;
                _dummyRewardedAd.OnAdClosedEvent += DummyRewarded_OnAdClosedEvent;
                _dummyRewardedAd.Show();
            }
        }

        private void DummyRewarded_OnAdLoadedEvent()
        {
            _dummyRewardedAd.OnAdLoadedEvent -= DummyRewarded_OnAdLoadedEvent;
            _dummyRewardedAd.OnAdClosedEvent -= DummyRewarded_OnAdClosedEvent;
            // A loaded event counts as a rewarded show with the reward earned.
            HandleDummyRewardedShown(true);
        }

        private void DummyRewarded_OnAdClosedEvent(bool rewardEarned)
        {
            _dummyRewardedAd.OnAdLoadedEvent -= DummyRewarded_OnAdLoadedEvent;
            _dummyRewardedAd.OnAdClosedEvent -= DummyRewarded_OnAdClosedEvent;
            HandleDummyRewardedShown(rewardEarned);
        }
    }
}
