/*
 * Stands in for a real ad network, backing each ad format (banner, interstitial, rewarded) with a
 * view copied from a prefab in Settings. Nothing is fetched: every load reports its request and
 * finishes at once, with success meaning the view exists or is ready. Initialize must run first,
 * because it creates the views that the load, show and hide methods read, and the banner show and
 * hide calls use the view with no null check. Show methods report shown and an impression right
 * after starting the view. The close callbacks handed to the views report the show as finished,
 * and the rewarded one also grants the reward.
 */
using Lanbenex.MarketingSDK.Core.Ads;
using Lanbenex.MarketingSDK.Core.UI;
using UnityEngine;
using UnityEngine.Scripting;

namespace Lanbenex.MarketingSDK.Dummy.Ads
{
    [Preserve]
    public class DummyAdPlatform : AdPlatformBase
    {
        /// <summary>
        /// Stays unset until Initialize assigns it.
        /// </summary>
        public override string PlatformID { get; protected set; }

        private const string BannerAdUnitID = "DummyBanner";

        private const string InterstitialAdUnitID = "DummyInterstitial";

        private const string RewardedAdUnitID = "DummyRewarded";

        /// <summary>
        /// Only the y component is used, as the banner height passed to the view: 50 on a phone, 90
        /// on a tablet.
        /// </summary>
        private readonly Vector2 BannerPhoneSize = new Vector2(320, 50);
        private readonly Vector2 BannerTabletSize = new Vector2(728, 90);

        private DummyBannerAd _dummyBannerAd;
        private DummyInterstitialAd _dummyInterstitialAd;
        private DummyRewardedAd _dummyRewardedAd;

        public override void Initialize(bool dataSharable)
        {
            // The views are created before InitializeFinished, so anything reacting to that call
            // finds them in place.
            CreateDummyAds();
            PlatformID = "Dummy";
            InitializeFinished();
        }

        /// <summary>
        /// The data-sharing flag has no effect on this platform.
        /// </summary>
        public override void DataSharableChanged(bool dataSharable)
        {

        }

        private void CreateDummyAds()
        {
            // Each ad view is a copy of its prefab in Settings; calling this twice creates a second
            // set.
            _dummyBannerAd = Object.Instantiate(Settings.DummyBannerAdPrefab);
            _dummyInterstitialAd = Object.Instantiate(Settings.DummyInterstitialAdPrefab);
            _dummyRewardedAd = Object.Instantiate(Settings.DummyRewardedAdPrefab);
        }

        /// <summary>
        /// Nothing is fetched; a load succeeds when the placeholder view is there to show.
        /// </summary>
        public override void LoadBanner()
        {
            BannerLoadRequested(BannerAdUnitID);
            BannerLoadFinished(BannerAdUnitID, _dummyBannerAd != null);
        }

        public override void ShowBanner()
        {
            // IsTablet picks the height: a tablet gets 90 and anything else gets 50.
            _dummyBannerAd.ShowAd(IsTablet() ? BannerTabletSize.y : BannerPhoneSize.y);
            BannerShowed(BannerAdUnitID);
            BannerImpression(BannerAdUnitID, new AdInfo());
        }

        public override void HideBanner()
        {
            _dummyBannerAd.HideAd();
        }

        public override float GetBannerHeight()
        {
            // Returns 0 unless the view exists, is ready and is visible, so a hidden or unready
            // banner takes no space.
            return (_dummyBannerAd != null && _dummyBannerAd.IsBannerReady && _dummyBannerAd.IsBannerVisible) ? _dummyBannerAd.BannerHeight : 0;
        }

        public override void LoadInterstitial()
        {
            InterstitialLoadRequested(InterstitialAdUnitID);
            // The load result is the view's readiness at this moment, not the outcome of a fetch.
            InterstitialLoadFinished(InterstitialAdUnitID, IsInterstitialAvailable());
        }

        public override bool IsInterstitialAvailable()
        {
            return _dummyInterstitialAd != null && _dummyInterstitialAd.IsReady;
        }

        public override void ShowInterstitial()
        {
            // Showing when not ready does nothing, so no close callback follows.
            if (_dummyInterstitialAd != null && _dummyInterstitialAd.IsReady)
            {
                _dummyInterstitialAd.ShowAd(DummyInterstitial_OnAdClosedEvent);
                InterstitialShowed(InterstitialAdUnitID);
                InterstitialImpression(InterstitialAdUnitID, new AdInfo());
            }
        }

        private void DummyInterstitial_OnAdClosedEvent()
        {
            InterstitialShowFinished(InterstitialAdUnitID, true);
        }

        public override void LoadRewarded()
        {
            RewardedLoadRequested(RewardedAdUnitID);
            RewardedLoadFinished(RewardedAdUnitID, IsRewardedAvailable());
        }

        public override bool IsRewardedAvailable()
        {
            return _dummyRewardedAd != null && _dummyRewardedAd.IsReady;
        }

        public override void ShowRewarded()
        {
            if (_dummyRewardedAd != null && _dummyRewardedAd.IsReady)
            {
                // The start is reported before the view is shown.
                RewardedShowStarted();
                _dummyRewardedAd.ShowAd(DummyRewarded_OnAdClosedEvent);
                RewardedShowed(RewardedAdUnitID);
                RewardedImpression(RewardedAdUnitID, new AdInfo());
            }
        }

        private void DummyRewarded_OnAdClosedEvent(bool rewardEarned)
        {
            HandleDummyRewardedShown(rewardEarned);
        }

        /// <summary>
        /// The view closes with the reward claimed or not; the show itself always succeeded.
        /// </summary>
        private void HandleDummyRewardedShown(bool rewardEarned)
        {
            if (rewardEarned)
            {
                // RewardEarned is raised before RewardedShowFinished, so the grant is reported
                // before the show is marked finished.
                RewardEarned();
            }
            RewardedShowFinished(RewardedAdUnitID, true, rewardEarned);
        }
    }
}
