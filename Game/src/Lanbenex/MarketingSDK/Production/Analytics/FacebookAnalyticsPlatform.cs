/*
 * Forwards the SDK's analytics and ad events to the Facebook SDK as app events. Initialize reads
 * the campaign ID from remote config into PlatformID and rejects the placeholder app ID. Otherwise
 * it starts FB.Init, and InitCallback later marks the SDK ready, applies the stored data-sharing
 * flag and reports success. Each event method logs through APMG before sending. It then either
 * calls FB.LogAppEvent directly or, for ad events, builds key/value tuples and routes them through
 * LogGenericEventWithParams, where ConvertParams shapes them for Facebook. The pause and
 * user-property overrides only log and send nothing.
 */
using System;
using System.Collections.Generic;
using com.adjust.sdk;
using Facebook.Unity;
using Lanbenex.MarketingSDK.Core;
using Lanbenex.MarketingSDK.Core.Ads;
using Lanbenex.MarketingSDK.Core.Analytics;
using MuG;
using UnityEngine;

namespace Lanbenex.MarketingSDK.Production.Analytics
{
	public partial class FacebookAnalyticsPlatform : AnalyticsPlatformBase
	{
		#region Private variables
		
		/// <summary>
		/// Holds the data-sharing flag between Initialize and InitCallback, because FB.Init
		/// finishes later through the callback and the flag is applied there. DataSharableChanged
		/// sends new values straight to the SDK and never updates this field.
		/// </summary>
		private bool _dataSharable;
		
		#endregion


		#region Analytics Platform Base Methods

		/// <summary>
		/// Campaign ID for this platform. Initialize fills it only when remote config holds the
		/// Facebook campaign key; otherwise Initialize leaves it unchanged.
		/// </summary>
		public override string PlatformID { get; protected set; }

		public override void Initialize(bool dataSharable)
		{
			APMG.Log(ELogSenderType.AP, "[LanbeNex]FacebookAnalyticsPlatform.Initialize", false);
			// Every call adds this subscription again, so calling Initialize twice makes each
			// remote config load log twice. The handler only writes to the log.
			Core.MarketingSDK.RemoteConfig.OnLoadingCompleted += () => OnSDKConfigFetched(Settings);
			var appID = Settings.SDKConfigs.FacebookAppId;

			// This runs before the app ID check, so PlatformID is set even when Initialize then
			// fails. HasKey alone decides, so a key that is present with an empty value still
			// replaces PlatformID.
			if (Core.MarketingSDK.RemoteConfig.HasKey(SettingsKeys.FACEBOOK_CAMPAIGN_ID))
			{
				PlatformID = Core.MarketingSDK.RemoteConfig.GetString(SettingsKeys.FACEBOOK_CAMPAIGN_ID);
			}

			// Only this exact text counts as an unconfigured app. Any other value, including an
			// empty app ID, goes on to FB.Init.
			if (appID == "FillThisInOnTheServer")
			{
				APMG.Log(ELogSenderType.AP, "[LanbeNex]AnalyticsPlatformBase.Initialize", true);
				// The failure event is raised and FB.Init is never called. _dataSharable keeps
				// whatever value it had before.
				_isSDKReady = false;
				InvokeSDKInitFailed(this, "Invalid SDK Configuration");
				return;
			}

			// This is stored only after the placeholder check passes; InitCallback reads it once
			// FB.Init completes.
			_dataSharable = dataSharable;
			
			// FB.Init returns before setup is done. InitCallback runs on completion and is the
			// only place in this adapter that sets _isSDKReady to true.
			FB.Init(appID, onHideUnity: OnHideUnity, onInitComplete: InitCallback);
		}

		private void InitCallback()
		{
			// Ready is set before the tracking flag is applied and before the success event, so
			// handlers of that event see the SDK as ready.
			_isSDKReady = true;
			APMG.Log(ELogSenderType.AP, "[LanbeNex]FacebookAnalyticsPlatform.InitCallback", false);
			FB.Mobile.SetAdvertiserTrackingEnabled(_dataSharable);
			InvokeSDKInitSuccess(this);
		}

		/// <summary>
		/// Passes the flag straight to the SDK without checking _isSDKReady and without storing it.
		/// A change made after Initialize but before InitCallback is therefore overwritten there by
		/// the value that was given to Initialize.
		/// </summary>
		public override void DataSharableChanged(bool dataSharable)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.DataSharableChanged", false);
			FB.Mobile.SetAdvertiserTrackingEnabled(dataSharable);
		}

		/// <summary>
		/// Static and only logs. Initialize subscribes it to remote config completion, passing
		/// Settings as it is when the event fires.
		/// </summary>
		public static void OnSDKConfigFetched(Settings settings)
		{
			APMG.Log(ELogSenderType.AP, "[LanbeNex]FacebookAnalyticsPlatform.OnSDKConfigFetched", false);
		}

		public static void OnSDKConfigClear()
		{
			APMG.Log(ELogSenderType.AP, "[LanbeNex]FacebookAnalyticsPlatform.OnSDKConfigClear", false);
		}

		/// <summary>
		/// Only logs the state as PAUSE or ACTIVE; the Facebook SDK is not told about the pause.
		/// </summary>
		public override void OnApplicationPause(bool pauseState)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.OnApplicationPause - state => {(pauseState ? "PAUSE" : "ACTIVE")}", false);
		}

		/// <summary>
		/// Only logs the name and value; no user property reaches Facebook from this adapter.
		/// </summary>
		public override void SetUserProperty(string propertyName, string value)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.SetUserProperty - property => {propertyName}:{value}", false);
		}

		public override void LogGenericEvent(string key)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogGenericEvent `{key}`", false);
			// Sends the key as the event name with no value and no parameters.
			FB.LogAppEvent(key);
		}

		public override void LogGenericEventWithParams(string key, params Tuple<string, object>[] parameters)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogGenericEventWithParams `{key}`", false);
			
			// The null fills the valueToSum slot, so a revenue figure travels only inside the
			// converted parameters, never as the event's sum. Every ad event method below ends up
			// here.
			FB.LogAppEvent(key, null, ConvertParams(parameters));
		}

		public override void LogLevelEvent(int levelProgressIndex, string? levelID, LevelStatus levelStatus, float? levelTime, Tuple<string, object>[] parameters = null)
		{
			// The log shows the level ID only when it is non-empty. The parameter below is added
			// whenever the ID is non-null, so an empty ID still goes out as level_id.
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogLevelEvent- {(!string.IsNullOrEmpty(levelID) ? $"`{levelID}` - {levelProgressIndex}" : levelProgressIndex.ToString())} - Status {levelStatus}", false);
			// Fixed fields go first and the caller's parameters after them. For example, ID "w2",
			// index 7, time 31.5 and one extra tuple ("mode", "hard") give level_id,
			// level_progress_number, level_duration_in_seconds and mode, in that order. Caller
			// keys are not checked against the fixed ones.
			List<Tuple<string, object>> paramList = new();
			if(levelID != null) {
				paramList.Add(new Tuple<string, object>("level_id", levelID));
			}
			paramList.Add(new Tuple<string, object>("level_progress_number", levelProgressIndex));
			if(levelTime.HasValue) {
				// A null time leaves the key out entirely instead of sending zero. A present time
				// is boxed as a float holding its value.
				paramList.Add(new Tuple<string, object>("level_duration_in_seconds", levelTime));
			}
			if(parameters != null) {
				paramList.AddRange(parameters);
			}
			
			// The event name is looked up in LEVEL_STATUS by status, so each status is sent as its
			// own Facebook event.
			FB.LogAppEvent(AnalyticsEventKeys.LevelKeys.LEVEL_STATUS[levelStatus], null, ConvertParams(paramList.ToArray()));
		}

		#endregion


		#region Ads Base Methods

		/// <summary>
		/// The load-requested, loaded and missed-opportunity methods label the source under
		/// AD_PLATFORM. The shown, clicked, failed and reward-earned methods label it under the
		/// literal key "Adjust".
		/// </summary>
		public override void LogBannerAdLoadRequestedEvent(string adPlatformID, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogBannerAdLoadRequestedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_LOAD_REQUESTED, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.BANNER)
				, new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
				, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		public override void LogBannerAdLoadedEvent(string adPlatformID, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogBannerAdLoadedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_LOADED, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.BANNER)
				, new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
				, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		public override void LogBannerAdShownEvent(string adSDK, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogBannerAdShownEvent", false);
			// nameof(Adjust) is the compile-time string "Adjust", so the ad SDK name is sent under
			// that key. The Adjust SDK itself is not called.
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_DISPLAYED, new (nameof(Adjust), adSDK)
				, new(AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.BANNER), new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		public override void LogBannerAdClickedEvent(string adSDK, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogBannerAdClickedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_CLICKED, new (nameof(Adjust), adSDK)
				, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.BANNER), new(AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		public override void LogBannerAdImpressionEvent(string adSDK, string adUnitID, AdInfo adInfo)
		{
			// Builds a query-string style summary of the AdInfo fields, used only for the log
			// line. EscapeDataString encodes the whole string, separators included, so
			// "NetworkName=A&AdUnitID=B" is logged as "NetworkName%3DA%26AdUnitID%3DB".
			var logUrl = $"{nameof(AdInfo.NetworkName)}={adInfo.NetworkName}&{nameof(AdInfo.AdUnitID)}={adInfo.AdUnitID}&{nameof(AdInfo.Placement)}={adInfo.Placement}&{nameof(AdInfo.CreativeID)}={adInfo.CreativeID}&{nameof(AdInfo.Revenue)}={adInfo.Revenue}";
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogBannerAdImpressionEvent {Uri.EscapeDataString(logUrl)}", false);
			// The value is what this one impression paid, in USD as the ad networks report it. The
			// currency goes under FB_CURRENCY_ENCODED. Banner
			// impressions send the ad SDK under "Adjust", while interstitial and rewarded
			// impressions send the platform ID under AD_PLATFORM.
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_IMPRESSION, new (nameof(Adjust), adSDK)
							, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.BANNER)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID)
							, new (AnalyticsEventKeys.AdsKeys.FB_CURRENCY_ENCODED, "USD")
							, new (AnalyticsEventKeys.AdsKeys.VALUE, adInfo.Revenue));
		}
		public override void LogInterstitialAdLoadRequestedEvent(string adPlatformID, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogInterstitialAdLoadRequestedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_LOAD_REQUESTED, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.INTESTITIAL)
							, new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		public override void LogInterstitialAdLoadedEvent(string adPlatformID, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogInterstitialAdLoadedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_LOADED, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.INTESTITIAL)
							, new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		public override void LogInterstitialAdShownEvent(string adSDK, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogInterstitialAdShownEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_DISPLAYED, new (nameof(Adjust), adSDK)
							, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.INTESTITIAL)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		public override void LogInterstitialAdShowFailedEvent(string adSDK, string adUnitID, AdFailReason adFailReason)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogInterstitialAdShowFailedEvent", false);
			// The fail reason is sent as the text its ToString returns, so renaming a reason
			// changes what Facebook receives.
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_FAILED_TO_DISPLAY, new (nameof(Adjust), adSDK)
							, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.INTESTITIAL)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID)
							, new (AnalyticsEventKeys.AdsKeys.AD_FAIL_TO_DISPLAY_REASON, adFailReason.ToString()));
		}
		public override void LogInterstitialAdClickedEvent(string adSDK, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogInterstitialAdClickedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_CLICKED, new (nameof(Adjust), adSDK)
							, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.INTESTITIAL)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		public override void LogInterstitialMissedOpportunityEvent(string adPlatformID, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogInterstitialMissedOpportunityEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_MISSED_OPPORTUNITY, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.INTESTITIAL)
								   , new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
								   , new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		/// <summary>
		/// This uses the same log summary and currency parameters as the banner impression. Revenue
		/// is passed unchanged as the VALUE object.
		/// </summary>
		public override void LogInterstitialAdImpressionEvent(string adPlatformID, string adUnitID, AdInfo adInfo)
		{
			var logUrl = $"{nameof(AdInfo.NetworkName)}={adInfo.NetworkName}&{nameof(AdInfo.AdUnitID)}={adInfo.AdUnitID}&{nameof(AdInfo.Placement)}={adInfo.Placement}&{nameof(AdInfo.CreativeID)}={adInfo.CreativeID}&{nameof(AdInfo.Revenue)}={adInfo.Revenue}";
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogInterstitialAdImpressionEvent {Uri.EscapeDataString(logUrl)}", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_IMPRESSION, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.INTESTITIAL)
							, new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID)
							, new (AnalyticsEventKeys.AdsKeys.FB_CURRENCY_ENCODED, "USD")
							, new (AnalyticsEventKeys.AdsKeys.VALUE, adInfo.Revenue));
		}

		public override void LogRewardedAdLoadRequestedEvent(string adPlatformID, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogRewardedAdLoadRequestedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_LOAD_REQUESTED, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.REWARDED)
							, new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		public override void LogRewardedAdLoadedEvent(string adPlatformID, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogRewardedAdLoadedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_LOADED, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.REWARDED)
							, new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		/// <summary>
		/// Rewarded events add ORIGIN, carrying the caller's origin string, which banner and
		/// interstitial events do not send.
		/// </summary>
		public override void LogRewardedAdShownEvent(string adSDK, string adUnitID, string origin)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogRewardedAdShownEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_DISPLAYED, new (nameof(Adjust), adSDK)
							, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.REWARDED)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID)
							, new (AnalyticsEventKeys.AdsKeys.ORIGIN, origin));
		}
		public override void LogRewardedAdShowFailedEvent(string adSDK, string adUnitID, string origin, AdFailReason adFailReason)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogRewardedAdShowFailedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_FAILED_TO_DISPLAY, new (nameof(Adjust), adSDK)
							, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.REWARDED)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID)
							, new (AnalyticsEventKeys.AdsKeys.AD_FAIL_TO_DISPLAY_REASON, adFailReason.ToString())
							, new (AnalyticsEventKeys.AdsKeys.ORIGIN, origin));
		}

		public override void LogRewardedAdRewardEarnedEvent(string adSDK, string adUnitID, string origin)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogRewardedAdRewardEarnedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_REWARD_EARNED, new (nameof(Adjust), adSDK)
							, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.REWARDED)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID)
							, new (AnalyticsEventKeys.AdsKeys.ORIGIN, origin));
		}
		public override void LogRewardedMissedOpportunityEvent(string adPlatformID, string adUnitID, string origin)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogRewardedMissedOpportunityEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_MISSED_OPPORTUNITY, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.REWARDED)
								   , new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
								   , new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID)
								   , new (AnalyticsEventKeys.AdsKeys.ORIGIN, origin));
		}
		public override void LogRewardedAdImpressionEvent(string adPlatformID, string adUnitID, string origin, AdInfo adInfo)
		{
			var logUrl = $"{nameof(AdInfo.NetworkName)}={adInfo.NetworkName}&{nameof(AdInfo.AdUnitID)}={adInfo.AdUnitID}&{nameof(AdInfo.Placement)}={adInfo.Placement}&{nameof(AdInfo.CreativeID)}={adInfo.CreativeID}&{nameof(AdInfo.Revenue)}={adInfo.Revenue}";
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FacebookAnalyticsPlatform.LogRewardedAdImpressionEvent {Uri.EscapeDataString(logUrl)}", false);
			// This sends six parameters, the most of any ad event here: type, platform, unit,
			// origin, currency and revenue.
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_IMPRESSION, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.REWARDED)
							, new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID)
							, new (AnalyticsEventKeys.AdsKeys.ORIGIN, origin)
							, new (AnalyticsEventKeys.AdsKeys.FB_CURRENCY_ENCODED, "USD")
							, new (AnalyticsEventKeys.AdsKeys.VALUE, adInfo.Revenue));
		}

		#endregion
	}
}
