/*
 * Each level is its own bit, so levels can combine; None is zero.
 */
namespace Lanbenex.MarketingSDK.Core
{
    public enum LogLevel
    {
        None = 0,
        Error = 1 << 0,
        Warning = 1 << 1,
        Info = 1 << 2,
        Debug = 1 << 3,
    }
}
