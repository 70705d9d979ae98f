/*
 * Forwards the marketing SDK's analytics calls to GameAnalytics: start-up, generic design events,
 * level progression and ad lifecycle events. Initialize sets the IDFA and IDFV permissions from
 * the data-sharing flag. It then starts a coroutine that calls GameAnalytics.Initialize one frame
 * later and reports success to the base class. Most ad callbacks become colon-separated design
 * event ids built by the private LogGenericEvent overload. Show failures also go out as
 * GameAnalytics ad events with a mapped error. Generic and level events are mirrored to an
 * on-screen log through UIHelper. Impressions and user properties are dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;
using Lanbenex.MarketingSDK.Core;
using Lanbenex.MarketingSDK.Core.Ads;
using UnityEngine;
using Lanbenex.MarketingSDK.Core.Analytics;
using Random = UnityEngine.Random;


namespace Lanbenex.MarketingSDK.Production.Analytics
{
    public class GameAnalyticsPlatform : AnalyticsPlatformBase
    {
        public override string PlatformID { get; protected set; }

        public override void Initialize(bool dataSharable)
        {
            // PlatformID is assigned here and not in a constructor, so it stays null until
            // Initialize runs.
            PlatformID = "game_analytics";
            // Both permissions follow the consent flag and are set here, before
            // GameAnalytics.Initialize runs in the coroutine.
            GameAnalytics.SettingsGA.AllowIDFA = dataSharable;
            GameAnalytics.SettingsGA.AllowIDFV = dataSharable;
            // MonoHandler hosts the coroutine, so Initialize returns before GameAnalytics has
            // started.
            MonoHandler.StartCoroutine(InitializeWaitDelay());
        }

        IEnumerator InitializeWaitDelay()
        {
            // Waits one frame, so GameAnalytics.Initialize runs after every setting above is
            // applied. Events logged in the same frame as this call are cached until then and
            // replayed once GameAnalytics has started.
            yield return null;
            GameAnalytics.Initialize();
            // Success is reported as soon as Initialize returns, and no path here reports a
            // failure to the base class.
            InvokeSDKInitSuccess(this);
        }

        /// <summary>
        /// Nothing changes here. AllowIDFA and AllowIDFV keep the values they were given at
        /// Initialize.
        /// </summary>
        public override void DataSharableChanged(bool dataSharable)
        {
        }
        
        /// <summary>
        /// Static with an empty body, so a fetched settings object is not applied to GameAnalytics.
        /// </summary>
        public static void OnSDKConfigFetched(Settings settings)
        {
        }
        
        
        public static void OnSDKConfigClear()
        {
        }


        /// <summary>
        /// User properties are dropped, and neither argument reaches GameAnalytics.
        /// </summary>
        public override void SetUserProperty(string propertyName, string value)
        {
        }

        public override void LogGenericEvent(string key)

        {
            // The key is prefixed with the generic tag, so key "Coins" becomes "<tag>:Coins" as
            // the design event id.
            GameAnalytics.NewDesignEvent($"{DefaultEventTags.Generic}:{key}");
            {
                // The bare block only scopes the debug text. Forget is called on the value
                // CreateEventLog returns instead of awaiting it.
                var debugMessage = $"Log Generic Event\nKey: {key}";
                UIHelper.CreateEventLog(debugMessage).Forget();
            }
        }

        /// <summary>
        /// Each value adds a level to the design event id, so (key "BannerAdShown", "applovin")
        /// becomes "<tag>:BannerAdShown:applovin".
        /// </summary>
        private void LogGenericEvent(string key, string value, params string[] values)
        {
            // The key, the first value and any extra values are joined with ':'. For example, key
            // "K", value "applovin" and extra "3" give "K:applovin:3" before the generic tag is
            // added.
            LogGenericEvent(string.Join(":", new[] { key, value }.Concat(values)));
        }

        public override void LogGenericEventWithParams(string key, Tuple<string, object>[] parameters)
        {
            var eventData = new Dictionary<string, object>();
            // A null parameters array throws here. A repeated name is not an error, because the
            // indexer keeps the last value.
            foreach (var parameter in parameters)
            {
                eventData[parameter.Item1] = parameter.Item2;
            }

            // The dictionary is sent as custom fields of the same tagged design event id that the
            // single-key overload would produce.
            GameAnalytics.NewDesignEvent($"{DefaultEventTags.Generic}:{key}", eventData);

            {
                var paramText = "";
                foreach (var parameter in parameters)
                {
                    // Each pair becomes one "name:value" line of the on-screen log text.
                    paramText += $"{parameter.Item1}:{parameter.Item2}\n";
                }
                var debugMessage = $"Log Generic Event\nKey: {key}\nParams: {paramText}";
                UIHelper.CreateEventLog(debugMessage).Forget();
            }
        }


        public override void LogLevelEvent(int levelProgressIndex, string levelID, LevelStatus levelStatus, float? levelTime,
            Tuple<string, object>[] parameters = null)
        {
            var eventData = new Dictionary<string, object>();
            // Here parameters are optional, unlike in LogGenericEventWithParams.
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    // Add throws on a repeated name. This includes a caller parameter that uses
                    // one of the level keys added below.
                    eventData.Add(parameter.Item1, parameter.Item2);
                }
            }
            eventData.Add(LevelProgressIndexKey, levelProgressIndex);
            eventData.Add(LevelIDKey, levelID);
            // Level time is added only when given, so a null time leaves the key out instead of
            // storing null.
            if (levelTime is not null)
                eventData.Add(LevelTimeKey, levelTime);
            
            // levelID is both the progression id and a field, while levelProgressIndex travels
            // only as a field.
            GameAnalytics.NewProgressionEvent(LevelStatusToGAProgressionStatus(levelStatus), levelID, eventData);
            
            {
                var debugMessage = $"Log Level Event\nLevel Status: {levelStatus}\nLevel Index: {levelProgressIndex}\nLevel ID: {levelID}";
                
                if (levelTime is not null)
                    debugMessage += $"\nLevel Time: {levelTime}";

                UIHelper.CreateEventLog(debugMessage).Forget();
            }
        }

        // Banner Ad Events
        public override void LogBannerAdLoadRequestedEvent(string adPlatformID, string adUnitID)
        {
            // Only the platform id becomes the second level of the id. adUnitID is not part of the
            // event.
            LogGenericEvent(BannerAdLoadRequestedKey, adPlatformID);
        }   

        public override void LogBannerAdLoadedEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(BannerAdLoadedKey, adPlatformID);
        }

        public override void LogBannerAdShownEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(BannerAdShownKey, adPlatformID);
        }

        public override void LogBannerAdClickedEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(BannerAdClickedKey, adPlatformID);
        }

        /// <summary>
        /// Banner impressions are not sent, because the body is empty.
        /// </summary>
        public override void LogBannerAdImpressionEvent(string adSDK, string adUnitID, AdInfo adInfo)
        {
        }
        // Interstitial Ad Events
        public override void LogInterstitialAdLoadRequestedEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(InterstitialAdLoadRequestedKey, adPlatformID);
        }

        public override void LogInterstitialAdLoadedEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(InterstitialAdLoadedKey, adPlatformID);
        }

        public override void LogInterstitialAdShownEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(InterstitialAdShownKey, adPlatformID);
        }

        public override void LogInterstitialAdShowFailedEvent(string adPlatformID, string adUnitID, AdFailReason adFailReason)
        {
            // The fail reason goes into the design id as the enum's integer value. It is also sent
            // as a GameAnalytics ad event with the mapped error and the unit id.
            LogGenericEvent(InterstitialAdShowFailedKey, adPlatformID, ((int)adFailReason).ToString());
            GameAnalytics.NewAdEvent(GAAdAction.FailedShow, GAAdType.Interstitial, adPlatformID, adUnitID, AdFailReasonToGAAdError(adFailReason));
        }

        public override void LogInterstitialAdClickedEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(InterstitialAdClickedKey, adPlatformID);
        }

        public override void LogInterstitialMissedOpportunityEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(InterstitialMissedOpportunity, adPlatformID);
        }
        
        public override void LogInterstitialAdImpressionEvent(string adPlatformID, string adUnitID, AdInfo adInfo)
        {
        }

        // Rewarded Ad Events
        public override void LogRewardedAdLoadRequestedEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(RewardedAdLoadRequestedKey, adPlatformID);
        }

        public override void LogRewardedAdLoadedEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(RewardedAdLoadedKey, adPlatformID);
        }

        public override void LogRewardedAdShownEvent(string adPlatformID, string adUnitID, string origin)
        {
            // origin is accepted but not logged, so rewarded ids differ from interstitial ones
            // only by key.
            LogGenericEvent(RewardedAdShownKey, adPlatformID);
        }

        public override void LogRewardedAdShowFailedEvent(string adPlatformID, string adUnitID, string origin, AdFailReason adFailReason)
        {
            LogGenericEvent(RewardedAdShowFailedKey, adPlatformID, ((int)adFailReason).ToString());
            // Same pattern as the interstitial failure, with the rewarded-video ad type.
            GameAnalytics.NewAdEvent(GAAdAction.FailedShow, GAAdType.RewardedVideo, adPlatformID, adUnitID, AdFailReasonToGAAdError(adFailReason));
        }

        public override void LogRewardedAdRewardEarnedEvent(string adPlatformID, string adUnitID, string origin)
        {
            LogGenericEvent(RewardedAdRewardEarnedKey, adPlatformID);
        }

        public override void LogRewardedMissedOpportunityEvent(string adPlatformID, string adUnitID, string origin)
        {
            LogGenericEvent(RewardedMissedOpportunity, adPlatformID);
        }
        
        public override void LogRewardedAdImpressionEvent(string adPlatformID, string adUnitID, string origin, AdInfo adInfo)
        {
        }

        /// <summary>
        /// Each reason with a matching GAAdError maps to it, and any other reason becomes
        /// Undefined.
        /// </summary>
        private GAAdError AdFailReasonToGAAdError(AdFailReason adFailReason)
        {
            switch (adFailReason)
            {
                case AdFailReason.NoFill:
                    return GAAdError.NoFill;
                case AdFailReason.InternalError:
                    return GAAdError.InternalError;
                case AdFailReason.InvalidRequest:
                    return GAAdError.InvalidRequest;
                case AdFailReason.UnableToPrecache:
                    return GAAdError.UnableToPrecache;
                default:
                    return GAAdError.Undefined;
            }
        }
        
        /// <summary>
        /// Statuses without a GameAnalytics counterpart (Skip) fall through to Undefined.
        /// </summary>
        private GAProgressionStatus LevelStatusToGAProgressionStatus(LevelStatus levelStatus)
        {
            switch(levelStatus)
            {
                case LevelStatus.Start:
                    return GAProgressionStatus.Start;
                case LevelStatus.Success:
                    // Success is reported as the GameAnalytics Complete status.
                    return GAProgressionStatus.Complete;
                case LevelStatus.Fail:
                    return GAProgressionStatus.Fail;
                default:
                    return GAProgressionStatus.Undefined;
            }
        }
    }
}
