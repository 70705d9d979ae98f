using System.Collections.Generic;
using Lanbenex.MarketingSDK.Core.Analytics;

namespace Lanbenex.MarketingSDK.Production.Analytics
{
	/// <summary>
	/// The event names and parameter names the Facebook and Firebase platforms send.
	/// </summary>
	public static class AnalyticsEventKeys
	{
		public static class AdsKeys
		{
			public const string AD_LOAD_REQUESTED = "ad_load_requested";
			public const string AD_LOADED = "ad_loaded";
			public const string AD_DISPLAYED = "ad_displayed";
			public const string AD_CLICKED = "ad_clicked";
			public const string AD_IMPRESSION = "ad_impression";
			public const string AD_FAILED_TO_DISPLAY = "ad_failed_to_display";
			public const string AD_MISSED_OPPORTUNITY = "ad_missed_opportunity";
			public const string AD_REWARD_EARNED = "ad_reward_earned";

			public const string AD_TYPE = "ad_type";
			public const string AD_PLATFORM = "ad_platform";
			public const string AD_UNIT_ID = "ad_unit_id";
			public const string ORIGIN = "origin";
			public const string AD_FAIL_TO_DISPLAY_REASON = "ad_fail_to_display_reason";
			public const string FB_CURRENCY_ENCODED = "fb_currency";
			public const string PARAM_CURRENCY = "currency";
			public const string VALUE = "value";
		}

		public static class LevelKeys
		{
			/// <summary>
			/// The level event's name for each status.
			/// </summary>
			public static readonly Dictionary<LevelStatus, string> LEVEL_STATUS = new Dictionary<LevelStatus, string>
			{
				{ LevelStatus.Start, "level_start" },
				{ LevelStatus.Success, "level_complete" },
				{ LevelStatus.Fail, "level_fail" },
				{ LevelStatus.Skip, "level_skip" }
			};
		}
	}

	/// <summary>
	/// The ad formats as the analytics events name them.
	/// </summary>
	public static class AdType
	{
		public const string BANNER = "banner";
		public const string INTESTITIAL = "interstitial";
		public const string REWARDED = "rewarded";
	}

	/// <summary>
	/// Remote config keys of the analytics campaign IDs.
	/// </summary>
	public static class SettingsKeys
	{
		public const string FACEBOOK_CAMPAIGN_ID = "FacebookCampaignID";
		public const string FIREBASE_CAMPAIGN_ID = "FirebaseCampaignID";
	}
}
