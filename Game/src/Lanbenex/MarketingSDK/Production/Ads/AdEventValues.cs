using Lanbenex.MarketingSDK.Core.Ads;

namespace Lanbenex.MarketingSDK.Production.Ads
{
    /// <summary>
    /// What happened to an ad, as the ad platform logs it.
    /// </summary>
    public enum AdEventType
    {
        Clicked,
        Loaded,
        LoadFailed,
        Shown,
        ShowFailed,
        Dismissed,
        RewardEarned
    }

    /// <summary>
    /// The values logged with an ad event; needInterstitialLock is true while a full-screen ad covers the game.
    /// </summary>
    public class AdEventValues
    {
        public string adPlatformID;
        public string adUnitID;
        public string errorMessage;
        public bool needInterstitialLock;
        public AdInfo adInfo;
    }

    /// <summary>
    /// What one impression paid, as logged with the partner that served it.
    /// </summary>
    public class AdRevenueEventValues
    {
        public string adPlatformID;
        public string adUnitID;
        public string currency;
        public decimal value;
    }

    public class PartnerValues
    {
        public string partnerName;
        public string partnerApplicationID;
        public string partnerApplicationVersion;
        public string partnerAdID;
    }
}
