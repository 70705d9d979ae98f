/*
 * Forwards the same analytics and ad events to Firebase Analytics. Initialize runs Firebase's
 * dependency check asynchronously. When the check reports Available, it creates the Firebase app,
 * runs FirebaseSDKPostInitialize, marks the SDK ready and raises the success event; a call made
 * while already ready raises success again at once. FirebaseSDKPostInitialize hooks remote config
 * so that a non-blank campaign ID replaces PlatformID, and writes the current PlatformID as the
 * AP_APQ user property. Event methods log through APMG, convert tuple parameters with
 * ConvertParams into Firebase Parameter objects, and pass generic event names through
 * getFirebaseAcceptableKey.
 */
using System;
using System.Collections.Generic;
using com.adjust.sdk;
using Firebase;
using Firebase.Analytics;
using Lanbenex.MarketingSDK.Core;
using Lanbenex.MarketingSDK.Core.Ads;
using Lanbenex.MarketingSDK.Core.Analytics;
using MuG;
using UnityEngine;

namespace Lanbenex.MarketingSDK.Production.Analytics
{
	// https://firebase.google.com/docs/unity/setup
	public partial class FirebaseAnalyticsPlatform : AnalyticsPlatformBase
	{
		#region Analytics Platform Base Methods

		/// <summary>
		/// The remote config handler registered in FirebaseSDKPostInitialize sets this. Post-init
		/// reads it for AP_APQ before that handler has had a chance to run.
		/// </summary>
		public override string PlatformID { get; protected set; }

		public override void Initialize(bool dataSharable)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.Initialize", false);
			// The flag becomes true only inside the continuation. A second call made before the
			// first check finishes therefore starts another check.
			if (!_isSDKReady) {
				// ContinueWith gets no scheduler argument, so the continuation is not tied to
				// Unity's main thread. The success event may be raised from whatever thread
				// finishes the task.
				FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
					// A faulted check logs an error and returns. Neither this branch nor the
					// unavailable-status branch raises an init-failed event, so listeners hear
					// nothing and _isSDKReady stays false.
					if (task.Exception != null) {
						APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.FirebaseApp.CheckAndFixDependenciesAsync ERROR -> {task.Exception.Message}", true);
						return;
					}
					var dependencyStatus = task.Result;
					if (dependencyStatus == DependencyStatus.Available) {
						APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.FirebaseApp.CheckAndFixDependenciesAsync - dependencyStatus == DependencyStatus.Available -> {dependencyStatus}", false);
						// The order matters. The app is created before post-init writes the user
						// property, and _isSDKReady is set before the success event so its
						// handlers see a ready platform.
						FirebaseApp.Create();
						FirebaseSDKPostInitialize();
						_isSDKReady = true;
						InvokeSDKInitSuccess(this);
					}
					else {
						APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.FirebaseApp.CheckAndFixDependenciesAsync - Failed to resolve all Firebase dependencies: {dependencyStatus}", true);
					}
				});
			} else {
				// When already initialized, success is reported again without repeating the
				// dependency check.
				InvokeSDKInitSuccess(this);
			}
		}

		private void FirebaseSDKPostInitialize()
		{
			// This handler is never removed, and each call to this method adds another. It runs
			// only on remote config loads that happen after this point.
			Core.MarketingSDK.RemoteConfig.OnLoadingCompleted += () => {
				// The campaign ID is read again on every remote config load. IsNullOrWhiteSpace
				// keeps a blank value such as "  " from replacing a PlatformID set earlier.
				var campaignID = Core.MarketingSDK.RemoteConfig.GetString(SettingsKeys.FIREBASE_CAMPAIGN_ID);

				if (!string.IsNullOrWhiteSpace(campaignID)) {
					PlatformID = campaignID;
					APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.FirebaseSDKPostInitialize - campaignID = {campaignID}", false);
				} else {
					APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.FirebaseSDKPostInitialize - campaignID empty", false);
				}
			};
			// Writes PlatformID as it stands now. The handler above only changes PlatformID on
			// later loads and never writes AP_APQ again.
			FirebaseAnalytics.SetUserProperty("AP_APQ", PlatformID);
		}

		/// <summary>
		/// Empty, so data-sharing changes have no effect on Firebase in this adapter.
		/// </summary>
		public override void DataSharableChanged(bool dataSharable)
		{
		}

		public override void SetUserProperty(string propertyName, string value)
		{
			// The property name goes to Firebase as given, without getFirebaseAcceptableKey, and
			// it is sent before the log line is written.
			FirebaseAnalytics.SetUserProperty(propertyName, value);
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.SetUserProperty {propertyName}: `{value}`", false);
		}

		public override void LogGenericEvent(string key)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogGenericEventWithParams `{key}`", false);
			// The key passes through getFirebaseAcceptableKey, so Firebase may receive a different
			// name than the caller gave. The APMG log shows the original key.
			FirebaseAnalytics.LogEvent(getFirebaseAcceptableKey(key));
		}

		public override void LogGenericEventWithParams(string key, params Tuple<string, object>[] parameters)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogGenericEventWithParams `{key}`", false);
			// Every ad event method below ends up here, so all ad event names also pass through
			// getFirebaseAcceptableKey.
			Parameter[] convertParams = ConvertParams(parameters);
			FirebaseAnalytics.LogEvent(getFirebaseAcceptableKey(key), convertParams);
		}

		public override void LogLevelEvent(int levelProgressIndex, string? levelID, LevelStatus levelStatus, float? levelTime, Tuple<string, object>[] parameters = null)
		{
			// The ID appears in the log only when it is non-empty, while the parameter below is
			// added for any non-null ID, including "".
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogLevelEvent- {(!string.IsNullOrEmpty(levelID) ? $"`{levelID}` - {levelProgressIndex}" : levelProgressIndex.ToString())} - Status {levelStatus}", false);

			// The fixed fields come first and the caller's tuples after them. For example, index 4
			// with no ID, no time and no extra parameters sends only level_progress_number=4.
			var paramList = new List<Tuple<string, object>>();
			if(levelID != null) {
				paramList.Add(new Tuple<string, object>("level_id", levelID));
			}
			paramList.Add(new Tuple<string, object>("level_progress_number", levelProgressIndex));
			if(levelTime.HasValue) {
				// A null time omits the duration key rather than sending zero.
				paramList.Add(new Tuple<string, object>("level_duration_in_seconds", levelTime));
			}

			if(parameters != null) {
				paramList.AddRange(parameters);
			}

			// The LEVEL_STATUS name is passed as it is, without getFirebaseAcceptableKey, unlike
			// the generic event methods.
			FirebaseAnalytics.LogEvent(AnalyticsEventKeys.LevelKeys.LEVEL_STATUS[levelStatus], ConvertParams(paramList.ToArray()));
		}
		
		#endregion


		#region Ads Base Methods

		/// <summary>
		/// The ad methods use the same keys and parameter order as the Facebook adapter, so both
		/// platforms receive matching events apart from the currency key.
		/// </summary>
		public override void LogBannerAdLoadRequestedEvent(string adPlatformID, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogBannerAdLoadRequestedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_LOAD_REQUESTED, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.BANNER)
							, new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		public override void LogBannerAdLoadedEvent(string adPlatformID, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogBannerAdLoadedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_LOADED, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.BANNER)
							, new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		public override void LogBannerAdShownEvent(string adSDK, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogBannerAdShownEvent", false);
			// nameof(Adjust) is just the string "Adjust", used as the key for the ad SDK name; the
			// Adjust SDK is not called.
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_DISPLAYED, new (nameof(Adjust), adSDK)
							, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.BANNER)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		public override void LogBannerAdClickedEvent(string adSDK, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogBannerAdClickedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_CLICKED, new (nameof(Adjust), adSDK)
							, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.BANNER)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		public override void LogBannerAdImpressionEvent(string adSDK, string adUnitID, AdInfo adInfo)
		{
			// This summary is used only for the log line. EscapeDataString encodes the "=" and "&"
			// separators too, giving "%3D" and "%26" in the output.
			var logUrl = $"{nameof(AdInfo.NetworkName)}={adInfo.NetworkName}&{nameof(AdInfo.AdUnitID)}={adInfo.AdUnitID}&{nameof(AdInfo.Placement)}={adInfo.Placement}&{nameof(AdInfo.CreativeID)}={adInfo.CreativeID}&{nameof(AdInfo.Revenue)}={adInfo.Revenue}";
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogBannerAdImpressionEvent {Uri.EscapeDataString(logUrl)}", false);
			// The currency goes under PARAM_CURRENCY here, while the Facebook adapter sends the
			// same currency under FB_CURRENCY_ENCODED. The value is what this one impression paid,
			// in USD as the ad networks report it.
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_IMPRESSION, new (nameof(Adjust), adSDK)
							, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.BANNER)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID)
							, new (AnalyticsEventKeys.AdsKeys.PARAM_CURRENCY, "USD")
							, new (AnalyticsEventKeys.AdsKeys.VALUE, adInfo.Revenue));
		}
		public override void LogInterstitialAdLoadRequestedEvent(string adPlatformID, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogInterstitialAdLoadRequestedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_LOAD_REQUESTED, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.INTESTITIAL)
							, new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		public override void LogInterstitialAdLoadedEvent(string adPlatformID, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogInterstitialAdLoadedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_LOADED, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.INTESTITIAL)
							, new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		public override void LogInterstitialAdShownEvent(string adSDK, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogInterstitialAdShownEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_DISPLAYED, new (nameof(Adjust), adSDK)
							, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.INTESTITIAL)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		public override void LogInterstitialAdShowFailedEvent(string adSDK, string adUnitID, AdFailReason adFailReason)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogInterstitialAdShowFailedEvent", false);
			// The reason is sent as the text of its ToString, so renaming a reason changes the
			// value Firebase stores.
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_FAILED_TO_DISPLAY, new (nameof(Adjust), adSDK)
							, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.INTESTITIAL)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID)
							, new (AnalyticsEventKeys.AdsKeys.AD_FAIL_TO_DISPLAY_REASON, adFailReason.ToString()));
		}
		public override void LogInterstitialAdClickedEvent(string adSDK, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogInterstitialAdClickedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_CLICKED, new (nameof(Adjust), adSDK)
							, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.INTESTITIAL)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		public override void LogInterstitialMissedOpportunityEvent(string adPlatformID, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogInterstitialMissedOpportunityEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_MISSED_OPPORTUNITY, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.INTESTITIAL)
							, new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}

		/// <summary>
		/// The source goes under AD_PLATFORM here with no "Adjust" key. Currency and revenue are
		/// sent as in the banner impression.
		/// </summary>
		public override void LogInterstitialAdImpressionEvent(string adPlatformID, string adUnitID, AdInfo adInfo)
		{
			var logUrl = $"{nameof(AdInfo.NetworkName)}={adInfo.NetworkName}&{nameof(AdInfo.AdUnitID)}={adInfo.AdUnitID}&{nameof(AdInfo.Placement)}={adInfo.Placement}&{nameof(AdInfo.CreativeID)}={adInfo.CreativeID}&{nameof(AdInfo.Revenue)}={adInfo.Revenue}";
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogInterstitialAdImpressionEvent {Uri.EscapeDataString(logUrl)}", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_IMPRESSION, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.INTESTITIAL)
							, new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID)
							, new (AnalyticsEventKeys.AdsKeys.PARAM_CURRENCY, "USD")
							, new (AnalyticsEventKeys.AdsKeys.VALUE, adInfo.Revenue));
		}

		public override void LogRewardedAdLoadRequestedEvent(string adPlatformID, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogRewardedAdLoadRequestedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_LOAD_REQUESTED, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.REWARDED)
							, new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		public override void LogRewardedAdLoadedEvent(string adPlatformID, string adUnitID)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogRewardedAdLoadedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_LOADED, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.REWARDED)
							, new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID));
		}
		/// <summary>
		/// Rewarded events add the caller's origin string under ORIGIN, which banner and
		/// interstitial events do not carry.
		/// </summary>
		public override void LogRewardedAdShownEvent(string adSDK, string adUnitID, string origin)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogRewardedAdShownEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_DISPLAYED, new (nameof(Adjust), adSDK)
							, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.REWARDED)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID)
							, new (AnalyticsEventKeys.AdsKeys.ORIGIN, origin));
		}
		public override void LogRewardedAdShowFailedEvent(string adSDK, string adUnitID, string origin, AdFailReason adFailReason)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogRewardedAdShowFailedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_FAILED_TO_DISPLAY, new (nameof(Adjust), adSDK)
							, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.REWARDED)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID)
							, new (AnalyticsEventKeys.AdsKeys.AD_FAIL_TO_DISPLAY_REASON, adFailReason.ToString())
							, new (AnalyticsEventKeys.AdsKeys.ORIGIN, origin));
		}
		public override void LogRewardedAdRewardEarnedEvent(string adSDK, string adUnitID, string origin)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogRewardedAdRewardEarnedEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_REWARD_EARNED, new (nameof(Adjust), adSDK)
							, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.REWARDED)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID)
							, new (AnalyticsEventKeys.AdsKeys.ORIGIN, origin));
		}
		public override void LogRewardedMissedOpportunityEvent(string adPlatformID, string adUnitID, string origin)
		{
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogRewardedMissedOpportunityEvent", false);
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_MISSED_OPPORTUNITY, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.REWARDED)
							, new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID)
							, new (AnalyticsEventKeys.AdsKeys.ORIGIN, origin));
		}
		public override void LogRewardedAdImpressionEvent(string adPlatformID, string adUnitID, string origin, AdInfo adInfo)
		{
			var logUrl = $"{nameof(AdInfo.NetworkName)}={adInfo.NetworkName}&{nameof(AdInfo.AdUnitID)}={adInfo.AdUnitID}&{nameof(AdInfo.Placement)}={adInfo.Placement}&{nameof(AdInfo.CreativeID)}={adInfo.CreativeID}&{nameof(AdInfo.Revenue)}={adInfo.Revenue}";
			APMG.Log(ELogSenderType.AP, $"[LanbeNex]FirebaseAnalyticsPlatform.LogRewardedAdImpressionEvent {Uri.EscapeDataString(logUrl)}", false);
			// This sends six parameters, the most of any ad event here: type, platform, unit,
			// origin, currency and revenue.
			LogGenericEventWithParams(AnalyticsEventKeys.AdsKeys.AD_IMPRESSION, new (AnalyticsEventKeys.AdsKeys.AD_TYPE, AdType.REWARDED)
							, new (AnalyticsEventKeys.AdsKeys.AD_PLATFORM, adPlatformID)
							, new (AnalyticsEventKeys.AdsKeys.AD_UNIT_ID, adUnitID)
							, new (AnalyticsEventKeys.AdsKeys.ORIGIN, origin)
							, new (AnalyticsEventKeys.AdsKeys.PARAM_CURRENCY, "USD")
							, new (AnalyticsEventKeys.AdsKeys.VALUE, adInfo.Revenue));
		}
		#endregion
	}
}
