/*
 * Abstract source for the four platform type-name choices: analytics as an array, the others
 * single strings.
 */
namespace Lanbenex.MarketingSDK.Core.Utilities
{
    public abstract class SDKPlatformSetBase
    {
        public abstract string[] GetAnalyticsPlatformTypeNames();
        public abstract string GetAdsPlatformTypeName();
        public abstract string GetAppTrackingPlatformTypeName();
        public abstract string GetRemoteConfigPlatformTypeName();
    }
}
