using System;
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;
using Lanbenex.MarketingSDK.Core;
using Lanbenex.MarketingSDK.Core.Ads;
using UnityEngine;
using Lanbenex.MarketingSDK.Core.Analytics;
using Random = UnityEngine.Random;


namespace Lanbenex.MarketingSDK.Production.Analytics
{
    /// <summary>
    /// Forwards marketing events to GameAnalytics as design, progression and ad events. Each logged
    /// event is also mirrored to the on-screen event log through UIHelper.
    /// </summary>
    public class GameAnalyticsPlatform : AnalyticsPlatformBase
    {
        public override string PlatformID { get; protected set; }

        /// <summary>
        /// The IDFA and IDFV flags must be set before GameAnalytics.Initialize runs, and that call
        /// only happens a frame later in InitializeWaitDelay.
        /// </summary>
        public override void Initialize(bool dataSharable)
        {
            base.Initialize(dataSharable);
            PlatformID = "game_analytics";
            GameAnalytics.SettingsGA.AllowIDFA = dataSharable;
            GameAnalytics.SettingsGA.AllowIDFV = dataSharable;
            MonoBehaviourHook.Instance.StartCoroutine(InitializeWaitDelay());
        }

        IEnumerator InitializeWaitDelay()
        {
            // Waits one frame, so GameAnalytics.Initialize runs after every setting above is
            // applied. Events logged in the same frame as this call reach GameAnalytics before its
            // Initialize.
            yield return null;
            GameAnalytics.Initialize();
        }

        /// <summary>
        /// Only the base state changes here. AllowIDFA and AllowIDFV keep the values they were
        /// given at Initialize.
        /// </summary>
        public override void DataSharableChanged(bool dataSharable)
        {
            base.DataSharableChanged(dataSharable);
        }
        
        public static void OnSDKConfigFetched(Settings settings)
        {
        }
        
        
        public static void OnSDKConfigClear()
        {
        }


        public override void SetUserProperty(string propertyName, string value)
        {
        }

        public override void LogGenericEvent(string key)

        {
            // The design event id is "<Generic tag>:<key>", so key "shop_open" becomes
            // "<tag>:shop_open". GameAnalytics splits design ids on colons, so a colon inside key
            // adds another id level.
            GameAnalytics.NewDesignEvent($"{DefaultEventTags.Generic}:{key}");
            {
                var debugMessage = $"Log Generic Event\nKey: {key}";
                UIHelper.CreateEventLog(debugMessage).Forget();
            }
        }

        /// <summary>
        /// parameters must not be null, because foreach over a null array throws. A repeated
        /// parameter name keeps its last value, since the indexer overwrites.
        /// </summary>
        public override void LogGenericEventWithParams(string key, Tuple<string, object>[] parameters)
        {
            var eventData = new Dictionary<string, object>();
            foreach (var parameter in parameters)
            {
                eventData[parameter.Item1] = parameter.Item2;
            }

            GameAnalytics.NewDesignEvent($"{DefaultEventTags.Generic}:{key}", eventData);

            {
                // Each parameter goes on its own line in the debug text, e.g. ("coins", 5) gives
                // "coins:5\n".
                var paramText = "";
                foreach (var parameter in parameters)
                {
                    paramText += $"{parameter.Item1}:{parameter.Item2}\n";
                }
                var debugMessage = $"Log Generic Event\nKey: {key}\nParams: {paramText}";
                UIHelper.CreateEventLog(debugMessage).Forget();
            }
        }


        /// <summary>
        /// parameters may be null. Because entries are added with Add, a repeated name, or a name
        /// equal to the level index, id or time keys, throws ArgumentException.
        /// </summary>
        public override void LogLevelEvent(int levelProgressIndex, string levelID, LevelStatus levelStatus, float? levelTime,
            Tuple<string, object>[] parameters = null)
        {
            var eventData = new Dictionary<string, object>();
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    eventData.Add(parameter.Item1, parameter.Item2);
                }
            }
            eventData.Add(DefaultEventParameters.LevelIndex, levelProgressIndex);
            eventData.Add(DefaultEventParameters.LevelID, levelID);
            // A null levelTime is left out of both the event data and the debug message.
            if (levelTime is not null)
                eventData.Add(DefaultEventParameters.LevelTime, levelTime);
            
            // levelID serves as the progression name, and the same value also goes into the event
            // data.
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
            LogGenericEvent(CommonEventNames.BannerAdLoadRequested, adPlatformID);
        }   

        public override void LogBannerAdLoadedEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(CommonEventNames.BannerAdLoaded, adPlatformID);
        }

        public override void LogBannerAdShownEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(CommonEventNames.BannerAdShown, adPlatformID);
        }

        public override void LogBannerAdClickedEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(CommonEventNames.BannerAdClicked, adPlatformID);
        }

        /// <summary>
        /// Banner impressions are not forwarded to GameAnalytics.
        /// </summary>
        public override void LogBannerAdImpressionEvent(string adSDK, string adUnitID, AdInfo adInfo)
        {
        }
        // Interstitial Ad Events
        public override void LogInterstitialAdLoadRequestedEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(CommonEventNames.InterstitialAdLoadRequested, adPlatformID);
        }

        public override void LogInterstitialAdLoadedEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(CommonEventNames.InterstitialAdLoaded, adPlatformID);
        }

        public override void LogInterstitialAdShownEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(CommonEventNames.InterstitialAdShown, adPlatformID);
        }

        public override void LogInterstitialAdShowFailedEvent(string adPlatformID, string adUnitID, AdFailReason adFailReason)
        {
            // The fail reason travels as its integer enum value in the design event and as a
            // GAAdError in the separate ad event, so one failure produces two GameAnalytics
            // events.
            LogGenericEvent(CommonEventNames.InterstitialAdShowFailed, adPlatformID, ((int)adFailReason).ToString());
            GameAnalytics.NewAdEvent(GAAdAction.FailedShow, GAAdType.Interstitial, adPlatformID, adUnitID, AdFailReasonToGAAdError(adFailReason));
        }

        public override void LogInterstitialAdClickedEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(CommonEventNames.InterstitialAdClicked, adPlatformID);
        }

        public override void LogInterstitialMissedOpportunityEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(CommonEventNames.InterstitialAdMissedOpportunity, adPlatformID);
        }
        
        public override void LogInterstitialAdImpressionEvent(string adPlatformID, string adUnitID, AdInfo adInfo)
        {
        }

        // Rewarded Ad Events
        public override void LogRewardedAdLoadRequestedEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(CommonEventNames.RewardedAdLoadRequested, adPlatformID);
        }

        public override void LogRewardedAdLoadedEvent(string adPlatformID, string adUnitID)
        {
            LogGenericEvent(CommonEventNames.RewardedAdLoaded, adPlatformID);
        }

        public override void LogRewardedAdShownEvent(string adPlatformID, string adUnitID, string origin)
        {
            LogGenericEvent(CommonEventNames.RewardedAdShown, adPlatformID);
        }

        public override void LogRewardedAdShowFailedEvent(string adPlatformID, string adUnitID, string origin, AdFailReason adFailReason)
        {
            LogGenericEvent(CommonEventNames.RewardedAdShowFailed, adPlatformID, ((int)adFailReason).ToString());
            GameAnalytics.NewAdEvent(GAAdAction.FailedShow, GAAdType.RewardedVideo, adPlatformID, adUnitID, AdFailReasonToGAAdError(adFailReason));
        }

        public override void LogRewardedAdRewardEarnedEvent(string adPlatformID, string adUnitID, string origin)
        {
            LogGenericEvent(CommonEventNames.RewardedAdRewardEarned, adPlatformID);
        }

        public override void LogRewardedMissedOpportunityEvent(string adPlatformID, string adUnitID, string origin)
        {
            LogGenericEvent(CommonEventNames.RewardedAdMissedOpportunity, adPlatformID);
        }
        
        public override void LogRewardedAdImpressionEvent(string adPlatformID, string adUnitID, string origin, AdInfo adInfo)
        {
        }

        /// <summary>
        /// Any reason without a GameAnalytics counterpart maps to Undefined.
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
        /// Unknown statuses fall through to Undefined, the same as LevelStatus.Undefined.
        /// </summary>
        private GAProgressionStatus LevelStatusToGAProgressionStatus(LevelStatus levelStatus)
        {
            switch(levelStatus)
            {
                case LevelStatus.Start:
                    return GAProgressionStatus.Start;
                case LevelStatus.Complete:
                    return GAProgressionStatus.Complete;
                case LevelStatus.Fail:
                    return GAProgressionStatus.Fail;
                case LevelStatus.Undefined:
                    return GAProgressionStatus.Undefined;
                default:
                    return GAProgressionStatus.Undefined;
            }
        }
    }
}
