namespace Lanbenex.MarketingSDK.Core
{
    /// <summary>
    /// Ping sends a request to Settings.InternetCheckURL; Reachability trusts the platform's network flag.
    /// </summary>
    public enum InternetCheckMethod
    {
        Ping,
        Reachability
    }
}
