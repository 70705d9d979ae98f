/*
 * Lists the reasons an ad request or display can fail.
 */
namespace Lanbenex.MarketingSDK.Core.Ads
{
    public enum AdFailReason { Unknown, NotReady, DisplayFailed, Offline, NoFill, InternalError, InvalidRequest, UnableToPrecache }
}
