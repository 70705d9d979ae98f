namespace Lanbenex.MarketingSDK.Core
{
    public partial class MarketingSDK
    {
        /// <summary>
        /// The player as the ad and attribution services know them: this device's id.
        /// </summary>
        public static string PlayerID => UnityEngine.SystemInfo.deviceUniqueIdentifier;

        /// <summary>
        /// Whether the user lets advertisers track them, as the consent decided.
        /// </summary>
        public static bool AdvertisingTrackingEnabled => DataSharableUtility.IsDataSharable;
    }
}
