/*
 * Holds static fields, marked with the RemoteConfigDefinitionClass attribute, for an interstitial
 * cooldown, an experiment ID and per-format conversion value factors.
 */
namespace Lanbenex.MarketingSDK.Core
{
	[RemoteConfigDefinitionClass]
	public static class MarketingSDKRemoteConfigs
	{
		public static int InterstitialCooldown;

		public static string ExperimentID;

		public static float[] BannerConversionValueFactors;

		public static float[] InterstitialConversionValueFactors;

		public static float[] RewardedConversionValueFactors;
	}
}
