/*
 * Abstract base for ad network adapters: a subclass implements initialization, banner,
 * interstitial and rewarded loading and showing, and reports each lifecycle step by calling the
 * protected helpers, which raise the matching public events for listeners. The base also holds
 * shared state: whether initialization has finished, whether a rewarded ad is on screen and
 * whether its reward was earned. A rewarded show is expected to run RewardedShowStarted,
 * optionally RewardEarned, then RewardedShowFinished, which resets both flags.
 */
using System;
using UnityEngine;

namespace Lanbenex.MarketingSDK.Core.Ads
{
    public abstract class AdPlatformBase
    {
        public abstract string PlatformID { get; protected set; }
        public bool IsInitialized { get; protected set; }
        /// <summary>
        /// The setters are internal, so these are assigned from within the assembly rather than by
        /// the subclass, which only reads them.
        /// </summary>
        protected internal MonoBehaviour MonoHandler { get; internal set; }
        protected internal Settings Settings { get; internal set; }

        /// <summary>
        /// Public read-only view of whether a rewarded show is in progress; only
        /// RewardedShowStarted sets it and only RewardedShowFinished clears it.
        /// </summary>
        public bool IsRewardedActive { get; private set; }
        protected bool IsRewardEarned { get; set; }

        public event Action OnInitializeFinished;
        public event Action<string> OnBannerLoadRequest;
        public event Action<string, bool> OnBannerLoaded;
        public event Action<string> OnBannerShowed;
        public event Action<string> OnBannerClicked;
        public event Action<string, AdInfo> OnBannerImpression;

        public event Action<string> OnInterstitialLoadRequest;
        public event Action<string, bool> OnInterstitialLoaded;
        public event Action<string> OnInterstitialMissedOpportunity;
        public event Action<string> OnInterstitialShowed;
        public event Action<string> OnInterstitialClicked;
        public event Action<string, bool> OnInterstitialClosed;
        public event Action<string, AdInfo> OnInterstitialImpression;

        public event Action<string> OnRewardedLoadRequest;
        public event Action<string, bool> OnRewardedLoaded;
        public event Action<string> OnRewardedMissedOpportunity;
        public event Action<string> OnRewardedShowed;
        public event Action<string> OnRewardedClicked;
        public event Action<string, bool, bool> OnRewardedClosed;
        public event Action<string, AdInfo> OnRewardedImpression;

        /// <summary>
        /// The data-sharing flag given here at startup; later changes to it arrive through
        /// DataSharableChanged.
        /// </summary>
        public abstract void Initialize(bool dataSharable);
        public abstract void DataSharableChanged(bool dataSharable);

        public abstract void LoadBanner();
        public abstract void ShowBanner();
        public abstract void HideBanner();
        public abstract float GetBannerHeight();

        public abstract void LoadInterstitial();
        public abstract bool IsInterstitialAvailable();
        public abstract void ShowInterstitial();

        public abstract void LoadRewarded();
        public abstract bool IsRewardedAvailable();
        public abstract void ShowRewarded();

        /// <summary>
        /// Empty defaults, so a subclass overrides only the Unity callbacks it needs.
        /// </summary>
        public virtual void OnApplicationPause(bool pause) { }
        public virtual void OnGUI() { }

        protected void InitializeFinished()
        {
            // The flag is set before the event fires, so handlers already see IsInitialized as
            // true.
            IsInitialized = true;
            OnInitializeFinished?.Invoke();
        }

        protected void BannerLoadRequested(string adUnitID) { OnBannerLoadRequest?.Invoke(adUnitID); }
        protected void BannerLoadFinished(string adUnitID, bool success) { OnBannerLoaded?.Invoke(adUnitID, success); }
        protected void BannerShowed(string adUnitID) { OnBannerShowed?.Invoke(adUnitID); }
        protected void BannerClicked(string adUnitID) { OnBannerClicked?.Invoke(adUnitID); }
        protected void BannerImpression(string adUnitID, AdInfo adInfo) { OnBannerImpression?.Invoke(adUnitID, adInfo); }

        protected void InterstitialLoadRequested(string adUnitID) { OnInterstitialLoadRequest?.Invoke(adUnitID); }
        protected void InterstitialLoadFinished(string adUnitID, bool success) { OnInterstitialLoaded?.Invoke(adUnitID, success); }
        protected void InterstitialMissedOpportunity(string adUnitID) { OnInterstitialMissedOpportunity?.Invoke(adUnitID); }
        protected void InterstitialShowed(string adUnitID) { OnInterstitialShowed?.Invoke(adUnitID); }
        protected void InterstitialClicked(string adUnitID) { OnInterstitialClicked?.Invoke(adUnitID); }
        protected void InterstitialShowFinished(string adUnitID, bool success) { OnInterstitialClosed?.Invoke(adUnitID, success); }
        protected void InterstitialImpression(string adUnitID, AdInfo adInfo) { OnInterstitialImpression?.Invoke(adUnitID, adInfo); }

        protected void RewardedLoadRequested(string adUnitID) { OnRewardedLoadRequest?.Invoke(adUnitID); }
        protected void RewardedLoadFinished(string adUnitID, bool success) { OnRewardedLoaded?.Invoke(adUnitID, success); }
        protected void RewardedMissedOpportunity(string adUnitID) { OnRewardedMissedOpportunity?.Invoke(adUnitID); }
        protected void RewardedShowStarted() { IsRewardedActive = true; }
        protected void RewardedShowed(string adUnitID) { OnRewardedShowed?.Invoke(adUnitID); }
        protected void RewardedClicked(string adUnitID) { OnRewardedClicked?.Invoke(adUnitID); }
        protected void RewardEarned() { IsRewardEarned = true; }
        /// <summary>
        /// Both flags are cleared before the event is raised, so a handler that starts another
        /// rewarded show begins from a reset state. The event carries the rewardEarned argument
        /// rather than IsRewardEarned, so a subclass that wants to report the flag must read it
        /// before making this call.
        /// </summary>
        protected void RewardedShowFinished(string adUnitID, bool success, bool rewardEarned)
        {
            IsRewardedActive = false;
            IsRewardEarned = false;
            OnRewardedClosed?.Invoke(adUnitID, success, rewardEarned);
        }
        protected void RewardedImpression(string adUnitID, AdInfo adInfo) { OnRewardedImpression?.Invoke(adUnitID, adInfo); }
        
        /// <summary>
        /// Does nothing unless a platform overrides it.
        /// </summary>
        public virtual void ShowDebugger() { }

        /// <summary>
        /// Treats the screen as a tablet when height divided by width is under 1.5: a 1536x2048
        /// portrait screen gives 1.33 and counts, while 1080x1920 gives 1.78 and does not. Since
        /// height is the numerator, any landscape screen yields a ratio below 1.
        /// </summary>
        protected bool IsTablet()
        {
            var aspectRatio = (float)Screen.height / Screen.width;
            return aspectRatio < 1.5f;
        }
    }
}
