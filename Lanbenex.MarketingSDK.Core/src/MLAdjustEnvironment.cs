/*
 * Sandbox is zero, so default-initialized fields of this type get Sandbox.
 */
namespace Lanbenex.MarketingSDK.Core
{
    public enum MLAdjustEnvironment
    {
        Sandbox = 0,
        Production = 1
    }
}
