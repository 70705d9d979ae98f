/*
 * Platform set whose every lookup returns null, naming no ads, analytics, app tracking or remote
 * config platform type.
 */
using Lanbenex.MarketingSDK.Core.Utilities;
using UnityEngine.Scripting;

namespace Lanbenex.MarketingSDK.Dummy.Utilities
{
    [Preserve]
    public class DummySDKPlatformSet : SDKPlatformSetBase
    {
        public override string GetAdsPlatformTypeName()
        {
            return null;
        }

        /// <summary>
        /// This returns null rather than an empty array.
        /// </summary>
        public override string[] GetAnalyticsPlatformTypeNames()
        {
            return null;
        }

        public override string GetAppTrackingPlatformTypeName()
        {
            return null;
        }

        public override string GetRemoteConfigPlatformTypeName()
        {
            return null;
        }
    }
}
