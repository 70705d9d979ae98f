// Stand-in for the AppLovin MAX SDK (MaxSdk): no ad network is reached. What the game sets is kept; an ad is filled by a
// simulated mediated network (its name and what an impression pays are plain state) unless the device is offline, and each
// result reaches the game a frame later through MaxSdkCallbacks, as MAX's native callbacks do. A full-screen ad stays on
// screen until the user closes it: its close button (a UI button named MaxAdClose) or CloseAd.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MaxSdk : MaxSdkBase
{
    public const string Version = "stand-in";

    internal static string SdkKey { get; private set; }
    internal static string UserId { get; private set; }
    internal static bool IsAgeRestrictedUser { get; private set; }
    internal static bool DoNotSell { get; private set; }
    internal static bool IsInitialized { get; private set; }
    internal static bool MediationDebuggerShown { get; private set; }

    /// <summary>The mediated network that fills the ads, and what one impression pays in USD.</summary>
    internal static string NetworkName = "AppLovin";
    internal static double ImpressionRevenue;
    /// <summary>When set, the next full-screen ad fails to display with this message.</summary>
    internal static string DisplayFailure;

    internal static readonly Dictionary<string, Banner> Banners = new Dictionary<string, Banner>();
    /// <summary>Every load asked of the network, by ad unit.</summary>
    internal static readonly List<string> LoadRequests = new List<string>();
    internal static string AdOnScreen { get; private set; }

    private static readonly HashSet<string> s_Loading = new HashSet<string>();
    private static readonly HashSet<string> s_Ready = new HashSet<string>();
    private static bool s_RewardedOnScreen;
    private static UnityEngine.UI.Button s_CloseButton;

    internal class Banner
    {
        public BannerPosition Position;
        public bool Loaded, Visible, AutoRefresh;
        public Color BackgroundColor;
    }

    /// <summary>A fresh app: nothing set, loaded or subscribed.</summary>
    internal static void Reset()
    {
        SdkKey = UserId = AdOnScreen = DisplayFailure = null;
        IsAgeRestrictedUser = DoNotSell = IsInitialized = MediationDebuggerShown = s_RewardedOnScreen = false;
        NetworkName = "AppLovin";
        ImpressionRevenue = 0;
        Banners.Clear();
        LoadRequests.Clear();
        s_Loading.Clear();
        s_Ready.Clear();
        MaxSdkCallbacks.Reset();
    }

    public static void SetSdkKey(string sdkKey) => SdkKey = sdkKey;
    public static void SetUserId(string userId) => UserId = userId;
    public static void SetIsAgeRestrictedUser(bool isAgeRestrictedUser) => IsAgeRestrictedUser = isAgeRestrictedUser;
    public static void SetDoNotSell(bool doNotSell) => DoNotSell = doNotSell;
    public static void ShowMediationDebugger() => MediationDebuggerShown = true;

    /// <summary>Without an SDK key MAX never finishes starting.</summary>
    public static void InitializeSdk()
    {
        if (string.IsNullOrEmpty(SdkKey))
        {
            Debug.LogError("[MAX] no SDK key set");
            return;
        }
        NativeMessages.Send(() =>
        {
            IsInitialized = true;
            MaxSdkCallbacks.RaiseSdkInitialized();
        });
    }

    public static void CreateBanner(string adUnitIdentifier, BannerPosition bannerPosition)
    {
        var banner = new Banner { Position = bannerPosition };
        Banners[adUnitIdentifier] = banner;
        Load(adUnitIdentifier, () => MaxSdkCallbacks.Banner, () =>
        {
            banner.Loaded = true;
            if (banner.Visible) MaxSdkCallbacks.Banner.RevenuePaid(adUnitIdentifier, Info(adUnitIdentifier));
        });
    }

    /// <summary>A loaded banner pays for its impression when it comes on screen.</summary>
    public static void ShowBanner(string adUnitIdentifier)
    {
        if (!Banners.TryGetValue(adUnitIdentifier, out Banner banner)) return;
        banner.Visible = true;
        if (banner.Loaded) NativeMessages.Send(() => MaxSdkCallbacks.Banner.RevenuePaid(adUnitIdentifier, Info(adUnitIdentifier)));
    }

    public static void HideBanner(string adUnitIdentifier)
    {
        if (Banners.TryGetValue(adUnitIdentifier, out Banner banner)) banner.Visible = false;
    }

    public static void DestroyBanner(string adUnitIdentifier) => Banners.Remove(adUnitIdentifier);

    public static void StartBannerAutoRefresh(string adUnitIdentifier)
    {
        if (Banners.TryGetValue(adUnitIdentifier, out Banner banner)) banner.AutoRefresh = true;
    }

    public static void StopBannerAutoRefresh(string adUnitIdentifier)
    {
        if (Banners.TryGetValue(adUnitIdentifier, out Banner banner)) banner.AutoRefresh = false;
    }

    public static void SetBannerBackgroundColor(string adUnitIdentifier, Color color)
    {
        if (Banners.TryGetValue(adUnitIdentifier, out Banner banner)) banner.BackgroundColor = color;
    }

    public static void LoadInterstitial(string adUnitIdentifier) => Load(adUnitIdentifier, () => MaxSdkCallbacks.Interstitial, () => s_Ready.Add(adUnitIdentifier));
    public static bool IsInterstitialReady(string adUnitIdentifier) => s_Ready.Contains(adUnitIdentifier);
    public static void ShowInterstitial(string adUnitIdentifier) => Show(adUnitIdentifier, false);

    public static void LoadRewardedAd(string adUnitIdentifier) => Load(adUnitIdentifier, () => MaxSdkCallbacks.Rewarded, () => s_Ready.Add(adUnitIdentifier));
    public static bool IsRewardedAdReady(string adUnitIdentifier) => s_Ready.Contains(adUnitIdentifier);
    public static void ShowRewardedAd(string adUnitIdentifier) => Show(adUnitIdentifier, true);

    /// <summary>The user closes the full-screen ad; a rewarded video watched to its end grants the reward first.</summary>
    internal static void CloseAd(bool watchedToEnd = true)
    {
        string adUnit = AdOnScreen;
        bool rewarded = s_RewardedOnScreen;
        AdOnScreen = null;
        if (s_CloseButton != null) UnityEngine.Object.Destroy(s_CloseButton.gameObject);
        NativeMessages.Send(() =>
        {
            MaxSdkCallbacks.AdEvents events = rewarded ? MaxSdkCallbacks.Rewarded : MaxSdkCallbacks.Interstitial;
            if (rewarded && watchedToEnd) events.ReceivedReward(adUnit, Info(adUnit));
            events.Hidden(adUnit, Info(adUnit));
        });
    }

    /// <summary>A unit already loading or holding an ad ignores another load; offline, the load fails.</summary>
    private static void Load(string adUnit, Func<MaxSdkCallbacks.AdEvents> events, Action onFilled)
    {
        LoadRequests.Add(adUnit);
        if (s_Ready.Contains(adUnit) || !s_Loading.Add(adUnit)) return;
        bool online = Application.internetReachability != NetworkReachability.NotReachable;
        NativeMessages.Send(() =>
        {
            s_Loading.Remove(adUnit);
            if (!online)
            {
                events().LoadFailed(adUnit, new ErrorInfo { Message = "No network", MediatedNetworkErrorMessage = "No network", MediatedNetworkName = NetworkName });
                return;
            }
            onFilled();
            events().Loaded(adUnit, Info(adUnit));
        });
    }

    private static void Show(string adUnit, bool rewarded)
    {
        MaxSdkCallbacks.AdEvents events = rewarded ? MaxSdkCallbacks.Rewarded : MaxSdkCallbacks.Interstitial;
        string failure = s_Ready.Remove(adUnit) ? DisplayFailure : "Ad not ready";
        DisplayFailure = null;
        if (failure != null)
        {
            NativeMessages.Send(() => events.DisplayFailed(adUnit, new ErrorInfo { Message = failure, MediatedNetworkErrorMessage = failure, MediatedNetworkName = NetworkName }, Info(adUnit)));
            return;
        }
        AdOnScreen = adUnit;
        s_RewardedOnScreen = rewarded;
        s_CloseButton = new GameObject("MaxAdClose").AddComponent<UnityEngine.UI.Button>();
        s_CloseButton.onClick.AddListener(() => CloseAd());
        NativeMessages.Send(() =>
        {
            events.Displayed(adUnit, Info(adUnit));
            events.RevenuePaid(adUnit, Info(adUnit));
        });
    }

    private static AdInfo Info(string adUnit) =>
        new AdInfo { AdUnitIdentifier = adUnit, NetworkName = NetworkName, Revenue = ImpressionRevenue, RevenuePrecision = "exact" };
}
