// Stand-in for the AppLovin MAX SDK (MaxSdkCallbacks): the SDK's initialisation event and each ad format's events.
using System;

public static class MaxSdkCallbacks
{
    public static event Action<MaxSdkBase.SdkConfiguration> OnSdkInitializedEvent;

    public static AdEvents Banner = new AdEvents();
    public static AdEvents Interstitial = new AdEvents();
    public static AdEvents Rewarded = new AdEvents();

    /// <summary>
    /// Subscribers get a newly constructed SdkConfiguration, not the settings the AppLovin MAX SDK
    /// reports when it finishes starting up.
    /// </summary>
    internal static void RaiseSdkInitialized() => OnSdkInitializedEvent?.Invoke(new MaxSdkBase.SdkConfiguration());

    /// <summary>A fresh app: no handler stays subscribed.</summary>
    internal static void Reset()
    {
        OnSdkInitializedEvent = null;
        Banner = new AdEvents();
        Interstitial = new AdEvents();
        Rewarded = new AdEvents();
    }

    public class AdEvents
    {
        public event Action<string, MaxSdkBase.AdInfo> OnAdLoadedEvent;
        public event Action<string, MaxSdkBase.ErrorInfo> OnAdLoadFailedEvent;
        public event Action<string, MaxSdkBase.AdInfo> OnAdDisplayedEvent;
        public event Action<string, MaxSdkBase.ErrorInfo, MaxSdkBase.AdInfo> OnAdDisplayFailedEvent;
        public event Action<string, MaxSdkBase.AdInfo> OnAdHiddenEvent;
        public event Action<string, MaxSdkBase.AdInfo> OnAdClickedEvent;
        public event Action<string, MaxSdkBase.AdInfo> OnAdRevenuePaidEvent;
        public event Action<string, MaxSdkBase.Reward, MaxSdkBase.AdInfo> OnAdReceivedRewardEvent;

        internal void Loaded(string adUnit, MaxSdkBase.AdInfo info) => OnAdLoadedEvent?.Invoke(adUnit, info);
        internal void LoadFailed(string adUnit, MaxSdkBase.ErrorInfo error) => OnAdLoadFailedEvent?.Invoke(adUnit, error);
        internal void Displayed(string adUnit, MaxSdkBase.AdInfo info) => OnAdDisplayedEvent?.Invoke(adUnit, info);
        internal void DisplayFailed(string adUnit, MaxSdkBase.ErrorInfo error, MaxSdkBase.AdInfo info) => OnAdDisplayFailedEvent?.Invoke(adUnit, error, info);
        internal void Hidden(string adUnit, MaxSdkBase.AdInfo info) => OnAdHiddenEvent?.Invoke(adUnit, info);
        internal void Clicked(string adUnit, MaxSdkBase.AdInfo info) => OnAdClickedEvent?.Invoke(adUnit, info);
        internal void RevenuePaid(string adUnit, MaxSdkBase.AdInfo info) => OnAdRevenuePaidEvent?.Invoke(adUnit, info);
        /// <summary>
        /// The handler gets a newly constructed Reward, not the label and amount the AppLovin MAX
        /// SDK reports for the ad network's reward.
        /// </summary>
        internal void ReceivedReward(string adUnit, MaxSdkBase.AdInfo info) => OnAdReceivedRewardEvent?.Invoke(adUnit, new MaxSdkBase.Reward(), info);
    }
}
