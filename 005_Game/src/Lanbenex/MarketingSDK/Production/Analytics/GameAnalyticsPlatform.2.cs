using UnityEngine;
using Lanbenex.MarketingSDK.Core.Analytics;
using Lanbenex.MarketingSDK.Core;
using GameAnalyticsSDK;

namespace Lanbenex.MarketingSDK.Production.Analytics
{
    /// <summary>
    /// Declares no members, so all its behaviour comes from AnalyticsPlatformBase.
    /// </summary>
    public class GameAnalyticsPlatform : AnalyticsPlatformBase
    {
    }
}
