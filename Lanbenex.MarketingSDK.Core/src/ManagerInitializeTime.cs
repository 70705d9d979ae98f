/*
 * The two non-zero triggers are separate bits; SDKInitialize is zero.
 */
namespace Lanbenex.MarketingSDK.Core
{
    public enum ManagerInitializeTime
    {
        SDKInitialize = 0,
        InternetConnected = 1 << 0,
        ConsentResult = 1 << 1
    }
}
