/*
 * Four states a level can report: fail, success, start, skip.
 */
namespace Lanbenex.MarketingSDK.Core.Analytics
{
    public enum LevelStatus { Fail, Success, Start, Skip }
}
