/*
 * Static defaults in a class tagged with the SDK's remote-config attribute; LevelOrder has no
 * initializer, so it starts null.
 */
using Lanbenex.MarketingSDK.Core;

[RemoteConfigDefinitionClass]
public static class RemoteConfigs
{
    public static int TargetFrameRate = 60;
    public static int PerformanceMinFPS = 30;

    public static string LevelOrder;
    public static int RateUsAfterLevel = -1;
    public static int LevelOrderID = 1;
    public static bool FidgetTradingQualityBarEnabled = false;
}
