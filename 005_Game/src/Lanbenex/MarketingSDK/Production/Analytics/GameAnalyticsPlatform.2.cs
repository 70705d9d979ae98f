using UnityEngine;
using Lanbenex.MarketingSDK.Core.Analytics;
using Lanbenex.MarketingSDK.Core;
using GameAnalyticsSDK;

namespace Lanbenex.MarketingSDK.Production.Analytics
{
    /// <summary>
    /// Declares no members; the class's behaviour is in GameAnalyticsPlatform.cs.
    /// </summary>
    public partial class GameAnalyticsPlatform : AnalyticsPlatformBase
    {
    }
}
