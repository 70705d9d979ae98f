/*
 * Routes the game's ad requests to one ad platform object and turns the platform's callbacks into
 * public events tagged with the ad format name and ad unit ID. Initialize builds the platform by
 * reflection, either a fixed dummy type or the type named in the debug settings. It subscribes to
 * the platform's callbacks, then starts the platform. Interstitial and rewarded shows keep one
 * pending completion callback each, which runs when the ad closes or the show is missed. Failed
 * loads are retried after a growing delay, up to a limit.
 */
using System;
using UnityEngine;

namespace Lanbenex.MarketingSDK.Core.Ads
{
    public class AdManager : ManagerBase
    {
        private const string DummyPlatformTypeName = "Lanbenex.MarketingSDK.Dummy.Ads.DummyAdPlatform";
        /// <summary>
        /// Null until Initialize runs, so every method that calls into it needs Initialize to have
        /// been called first.
        /// </summary>
        private AdPlatformBase adPlatform;

        public bool IsInitialized => adPlatform != null && adPlatform.IsInitialized;
        /// <summary>
        /// Seconds left before ShowInterstitial will show again. For example, with a cooldown of
        /// 30, a last show at 100 and Time.time at 110, this gives 30 - 10 = 20.
        /// </summary>
        public float InterstitialCooldownLeft => Time.time - _interstitialLastShowTime >= InterstitialCooldown ? 0 : InterstitialCooldown - (Time.time - _interstitialLastShowTime);
        public bool IsDummy { get; private set; } = false;

        /// <summary>
        /// Starts at 0, so the first interstitial is allowed only once Time.time, which counts from
        /// game start, passes InterstitialCooldown.
        /// </summary>
        private float _interstitialLastShowTime = 0;
        private int _interstitialRetryAttempt = 0;
        private int _rewardedRetryAttempt;
        public float InterstitialCooldown { get; private set; } = 0;

        /// <summary>
        /// Holds the callback of the interstitial being shown. It is cleared once it has run, so
        /// one show runs it at most once.
        /// </summary>
        private Action _interstitialCompleteCallback;
        private Action<bool> _rewardedCompleteCallback;
        /// <summary>
        /// Kept after the show ends, so the rewarded events raised during a show carry the origin
        /// passed to the last ShowRewarded that reached the platform.
        /// </summary>
        private string _rewardedOrigin;
        /// <summary>
        /// Set by ShowBanner and never cleared here, so LoadBannerIfHasNotUsed stops loading after
        /// the first show.
        /// </summary>
        private bool _isBannerUsed;

        #region events

        public event Action<string, string> OnBannerLoadRequested;
        public event Action<string, string> OnBannerLoaded;
        public event Action<string, string> OnBannerLoadFailed;
        public event Action<string, string> OnBannerShowed;
        public event Action<string, string> OnBannerClicked;
        public event Action<string, string, AdInfo> OnBannerImpression;

        public event Action<string, string> OnInterstitialLoadRequested;
        public event Action<string, string> OnInterstitialLoaded;
        public event Action<string, string> OnInterstitialShowed;
        public event Action<string, string, AdFailReason> OnInterstitialShowFailed;
        public event Action<string, string> OnInterstitialClicked;
        public event Action<string, string, AdInfo> OnInterstitialImpression;

        public event Action<string, string> OnRewardedLoadRequested;
        public event Action<string, string> OnRewardedLoaded;
        /// <summary>
        /// Rewarded events add a third string, the origin given to ShowRewarded.
        /// </summary>
        public event Action<string, string, string> OnRewardedShowed;
        public event Action<string, string, string, AdFailReason> OnRewardedShowFailed;
        public event Action<string, string, string> OnRewardedClicked;
        public event Action<string, string, string> OnRewardedRewardEarned;
        public event Action<string, string, string, AdInfo> OnRewardedImpression;

        #endregion

        public override void Initialize(bool dataSharable, bool isFirstSession, DateTime firstSessionTime)
        {
            InterstitialCooldown = debug.interstitialCooldown;
            if (debug.useDummyAdPlatform)
            {
                // Type.GetType with throwOnError true throws if the type cannot be found, so a
                // wrong type name fails here instead of leaving adPlatform null.
                adPlatform = (AdPlatformBase)Activator.CreateInstance(Type.GetType(DummyPlatformTypeName, true));
                IsDummy = true;
            }
            else
            {
                adPlatform = (AdPlatformBase)Activator.CreateInstance(Type.GetType(debug.adPlatformTypeName, true));
            }

            // Handlers are attached before adPlatform.Initialize, so callbacks raised while it
            // initializes still reach this manager.
            adPlatform.OnInitializeFinished += AdPlatform_OnInitializeFinished;

            adPlatform.OnBannerLoadRequest += AdPlatform_OnBannerLoadRequest;
            adPlatform.OnBannerLoaded += AdPlatform_OnBannerLoaded;
            adPlatform.OnBannerShowed += AdPlatform_OnBannerShowed;
            adPlatform.OnBannerClicked += AdPlatform_OnBannerClicked;
            adPlatform.OnBannerImpression += AdPlatform_OnBannerImpression;

            adPlatform.OnInterstitialLoadRequest += AdPlatform_OnInterstitialLoadRequest;
            adPlatform.OnInterstitialLoaded += AdPlatform_OnInterstitialLoaded;
            adPlatform.OnInterstitialMissedOpportunity += AdPlatform_OnInterstitialMissedOpportunity;
            adPlatform.OnInterstitialShowed += AdPlatform_OnInterstitialShowed;
            adPlatform.OnInterstitialClicked += AdPlatform_OnInterstitialClicked;
            adPlatform.OnInterstitialClosed += AdPlatform_OnInterstitialClosed;
            adPlatform.OnInterstitialImpression += AdPlatform_OnInterstitialImpression;

            adPlatform.OnRewardedLoadRequest += AdPlatform_OnRewardedLoadRequest;
            adPlatform.OnRewardedLoaded += AdPlatform_OnRewardedLoaded;
            adPlatform.OnRewardedMissedOpportunity += AdPlatform_OnRewardedMissedOpportunity;
            adPlatform.OnRewardedShowed += AdPlatform_OnRewardedShowed;
            adPlatform.OnRewardedClicked += AdPlatform_OnRewardedClicked;
            adPlatform.OnRewardedClosed += AdPlatform_OnRewardedClosed;
            adPlatform.OnRewardedImpression += AdPlatform_OnRewardedImpression;

            DataSharableUtility.AddListener(OnDataSharableChanged);

            // MonoHandler and Settings are assigned before Initialize so the platform has them
            // when it starts.
            adPlatform.MonoHandler = this;
            adPlatform.Settings = MarketingSDK.Settings;
            adPlatform.Initialize(dataSharable);
        }

        protected override void OnDataSharableChanged(bool dataSharable)
        {
            adPlatform.DataSharableChanged(dataSharable);
        }

        public override void OnApplicationPause(bool pause)
        {
            adPlatform.OnApplicationPause(pause);
        }

        public override void OnGUI()
        {
            adPlatform.OnGUI();
        }

        #region general

        private void AdPlatform_OnInitializeFinished()
        {
            // With autoLoadAd off, nothing is loaded until a Show call fails or the game calls
            // LoadBannerIfHasNotUsed.
            if (debug.autoLoadAd)
            {
                LoadBanner();
                LoadInterstitial();
                LoadRewarded();
            }
        }

        public void ShowDebugger()
        {
            adPlatform.ShowDebugger();
        }

        #endregion

        #region banner

        private void LoadBanner()
        {
            adPlatform.LoadBanner();
        }

        /// <summary>
        /// Loads the banner again, as on a return to the app, unless a banner has already been shown.
        /// </summary>
        public void LoadBannerIfHasNotUsed()
        {
            if (!_isBannerUsed)
            {
                LoadBanner();
            }
        }

        public void ShowBanner()
        {
            _isBannerUsed = true;
            adPlatform.ShowBanner();
        }

        public void HideBanner()
        {
            adPlatform.HideBanner();
        }

        public float GetBannerHeight()
        {
            return adPlatform.GetBannerHeight();
        }

        private void AdPlatform_OnBannerLoadRequest(string adUnitID)
        {
            OnBannerLoadRequested?.Invoke("Banner", adUnitID);
        }

        /// <summary>
        /// The platform reports a load result as one callback with a success flag, which is split
        /// here into two public events.
        /// </summary>
        private void AdPlatform_OnBannerLoaded(string adUnitID, bool success)
        {
            if (success)
            {
                OnBannerLoaded?.Invoke("Banner", adUnitID);
            }
            else
            {
                OnBannerLoadFailed?.Invoke("Banner", adUnitID);
            }
        }

        private void AdPlatform_OnBannerShowed(string adUnitID)
        {
            OnBannerShowed?.Invoke("Banner", adUnitID);
        }

        private void AdPlatform_OnBannerClicked(string adUnitID)
        {
            OnBannerClicked?.Invoke("Banner", adUnitID);
        }

        private void AdPlatform_OnBannerImpression(string adUnitID, AdInfo adInfo)
        {
            OnBannerImpression?.Invoke("Banner", adUnitID, adInfo);
        }
        #endregion

        #region interstitial

        public void SetInterstitialCooldown(float interstitialCooldown)
        {
            // Changes only the length of the cooldown. The time of the last show is kept, so the
            // new value applies at once.
            this.InterstitialCooldown = interstitialCooldown;
        }

        public void ResetInterstitialCooldown()
        {
            // The cooldown is measured from game start again. For example, with a cooldown of 30
            // at Time.time 45, the next ShowInterstitial is allowed at once.
            _interstitialLastShowTime = 0;
        }

        private void LoadInterstitial()
        {
            adPlatform.LoadInterstitial();
        }

        public bool IsInterstitialAvailable()
        {
            return IsInitialized && adPlatform.IsInterstitialAvailable();
        }

        private bool IsInterstitialCooldownFinished()
        {
            // Strictly greater: with a cooldown of 30 and a last show at 100, a show becomes
            // possible only after Time.time 130.
            return Time.time - _interstitialLastShowTime > InterstitialCooldown;
        }

        public void ShowInterstitial(Action completeCallback = null)
        {
            // The show time is recorded before the platform call, so the cooldown starts even if
            // the display later fails.
            if (IsInitialized && IsInterstitialAvailable() && IsInterstitialCooldownFinished())
            {
                _interstitialLastShowTime = Time.time;
                _interstitialCompleteCallback = completeCallback;
                adPlatform.ShowInterstitial();
            }
            else
            {
                // When no ad can be shown, the caller's callback runs at once so the game is not
                // left waiting, and a load is started for next time.
                if (completeCallback != null) completeCallback();
                LoadInterstitial();
            }
        }

        private void AdPlatform_OnInterstitialLoadRequest(string adUnitID)
        {
            OnInterstitialLoadRequested?.Invoke("Interstitial", adUnitID);
        }

        private void AdPlatform_OnInterstitialLoaded(string adUnitID, bool success)
        {
            if (success)
            {
                _interstitialRetryAttempt = 0;
                OnInterstitialLoaded?.Invoke("Interstitial", adUnitID);
            }
            else
            {
                // The counter goes up on each failure and back to 0 on success, so the delay grows
                // only across failures in a row.
                _interstitialRetryAttempt++;
                // When the counter reaches the limit, no further retry is scheduled. The next load
                // then comes only from a Show call, a close or a missed opportunity.
                if (_interstitialRetryAttempt == debug.interstitialRetryLimitAttempt)
                {
                    return;
                }

                // The delay is the multiplier raised to the attempt count, capped at the max
                // interval. For example, with a multiplier of 2 and a max of 64, attempt 3 waits
                // 2^3 = 8 s and attempt 7 waits min(64, 128) = 64 s.
                float retryDelay = Mathf.Min(debug.interstitialMaxRetryInterval, Mathf.Pow(debug.interstitialRetryDelayMultiplier, _interstitialRetryAttempt));
                // Unity's Invoke calls the method by name after retryDelay seconds on the
                // MonoBehaviour found on the same GameObject.
                GetComponent<MonoBehaviour>().Invoke(nameof(LoadInterstitial), retryDelay);
            }
        }

        private void AdPlatform_OnInterstitialMissedOpportunity(string adUnitID)
        {
            // A missed opportunity still ends the show request, so the pending callback runs and
            // is cleared like a normal close.
            if (_interstitialCompleteCallback != null)
            {
                _interstitialCompleteCallback();
                _interstitialCompleteCallback = null;
            }

            LoadInterstitial();
        }

        private void AdPlatform_OnInterstitialShowed(string adUnitID)
        {
            OnInterstitialShowed?.Invoke("Interstitial", adUnitID);
        }

        private void AdPlatform_OnInterstitialClicked(string adUnitID)
        {
            OnInterstitialClicked?.Invoke("Interstitial", adUnitID);
        }

        private void AdPlatform_OnInterstitialClosed(string adUnitID, bool success)
        {
            if (success)
            {
                // The callback runs before the next load is started.
                if (_interstitialCompleteCallback != null)
                {
                    _interstitialCompleteCallback();
                    _interstitialCompleteCallback = null;
                }

                LoadInterstitial();
            }
            else
            {
                // On a display failure the stored callback is neither run nor cleared. It stays
                // until the next show that reaches the platform replaces it.
                OnInterstitialShowFailed?.Invoke("Interstitial", adUnitID, AdFailReason.DisplayFailed);
            }
        }

        private void AdPlatform_OnInterstitialImpression(string adUnitID, AdInfo adInfo)
        {
            OnInterstitialImpression?.Invoke("Interstitial", adUnitID, adInfo);
        }
        #endregion

        #region rewarded

        private void LoadRewarded()
        {
            adPlatform.LoadRewarded();
        }

        public bool IsRewardedAvailable()
        {
            return IsInitialized && adPlatform.IsRewardedAvailable();
        }

        public void ShowRewarded(Action<bool> completeCallback = null, string origin = "Unknown")
        {
            // Unlike interstitials, rewarded ads have no cooldown. The only checks are
            // initialization and whether an ad is available.
            if (IsInitialized && IsRewardedAvailable())
            {
                _rewardedOrigin = origin;
                _rewardedCompleteCallback = completeCallback;
                adPlatform.ShowRewarded();
            }
            else
            {
                // false tells the caller that no reward was earned because nothing was shown.
                if (completeCallback != null) completeCallback(false);
                LoadRewarded();
            }
        }

        private void AdPlatform_OnRewardedLoadRequest(string adUnitID)
        {
            OnRewardedLoadRequested?.Invoke("Rewarded", adUnitID);
        }

        private void AdPlatform_OnRewardedLoaded(string adUnitID, bool success)
        {
            if (success)
            {
                // Same retry scheme as interstitials, with its own counter and its own debug
                // settings.
                _rewardedRetryAttempt = 0;
                OnRewardedLoaded?.Invoke("Rewarded", adUnitID);
            }
            else
            {
                _rewardedRetryAttempt++;
                if (_rewardedRetryAttempt == debug.rewardedRetryLimitAttempt)
                {
                    return;
                }

                float retryDelay = Mathf.Min(debug.rewardedMaxRetryInterval, Mathf.Pow(debug.rewardedRetryDelayMultiplier, _rewardedRetryAttempt));
                GetComponent<MonoBehaviour>().Invoke(nameof(LoadRewarded), retryDelay);
            }
        }

        private void AdPlatform_OnRewardedMissedOpportunity(string adUnitID)
        {
            if (_rewardedCompleteCallback != null)
            {
                // A missed rewarded show reports false, meaning no reward.
                _rewardedCompleteCallback(false);
                _rewardedCompleteCallback = null;
            }

            LoadRewarded();
        }

        private void AdPlatform_OnRewardedShowed(string adUnitID)
        {
            OnRewardedShowed?.Invoke("Rewarded", adUnitID, _rewardedOrigin);
        }

        private void AdPlatform_OnRewardedClicked(string adUnitID)
        {
            OnRewardedClicked?.Invoke("Rewarded", adUnitID, _rewardedOrigin);
        }

        private void AdPlatform_OnRewardedClosed(string adUnitID, bool success, bool rewardEarned)
        {
            // The reward event is raised before the success check, so it fires whenever
            // rewardEarned is true, even if success is false.
            if (rewardEarned)
            {
                OnRewardedRewardEarned?.Invoke("Rewarded", adUnitID, _rewardedOrigin);
            }

            if (success)
            {
                if (_rewardedCompleteCallback != null)
                {
                    // The callback receives rewardEarned, so a rewarded ad that is closed early
                    // reports false here.
                    _rewardedCompleteCallback(rewardEarned);
                    _rewardedCompleteCallback = null;
                }

                LoadRewarded();
            }
            else
            {
                // As with interstitials, a failed display leaves the pending callback stored and
                // starts no new load.
                OnRewardedShowFailed?.Invoke("Rewarded", adUnitID, _rewardedOrigin, AdFailReason.DisplayFailed);
            }
        }

        private void AdPlatform_OnRewardedImpression(string adUnitID, AdInfo adInfo)
        {
            OnRewardedImpression?.Invoke("Rewarded", adUnitID, _rewardedOrigin, adInfo);
        }
        #endregion
    }
}
