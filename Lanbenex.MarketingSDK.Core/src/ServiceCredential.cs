using System;

namespace Lanbenex.MarketingSDK.Core
{
    /// <summary>
    /// A service's environment, matched by its manager's name without "Manager" (AppsFlyerManager is "AppsFlyer").
    /// </summary>
    [Serializable]
    public class ServiceCredential
    {
        public string ServiceType;
        public string Environment;
    }
}
