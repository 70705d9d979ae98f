/*
 * Boots the marketing SDK with the ad, analytics and tracking platforms chosen by type name in the
 * settings. The vendor classes used here (MaxSdk, FB, FirebaseApp, FirebaseAnalytics,
 * GameAnalytics, Adjust) expose Reset, logs of calls and switches such as DisplayFailure, and the
 * tests use these to drive and inspect them. The constructor clears that static state and fills in
 * the SDK keys. Each test then picks platforms, stores a consent answer and boots, and EngineHost
 * must run before the managers respond. The tests follow ads through load, show, close and reward,
 * analytics events held back until each service starts, and tracking held back until consent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.adjust.sdk;
using Facebook.Unity;
using Firebase;
using Firebase.Analytics;
using GameAnalyticsSDK;
using Lanbenex.MarketingSDK.Core;
using Lanbenex.MarketingSDK.Core.Ads;
using Lanbenex.MarketingSDK.Core.Analytics;
using Lanbenex.MarketingSDK.Core.AppTracking;
using Lanbenex.MarketingSDK.Core.GDPR;
using Lanbenex.MarketingSDK.Core.UI;
using Lanbenex.MarketingSDK.Production.Ads;
using Lanbenex.MarketingSDK.Production.Analytics;
using Lanbenex.MarketingSDK.Production.AppTracking;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The SDK booted with the released build's platforms: AppLovin MAX ads, Facebook, Firebase and GameAnalytics analytics, Adjust tracking.</summary>
    public class ProductionPlatformsTests : SdkTestBase
    {
        public ProductionPlatformsTests()
        {
            // These classes keep static state, so each test starts by clearing what the previous
            // test left.
            MaxSdk.Reset();
            FB.Reset();
            FirebaseApp.Reset();
            FirebaseAnalytics.Reset();
            GameAnalytics.Reset();
            Adjust.Reset();
            SDKConfigs keys = _settings.SDKConfigs;
            // Only the Android ad unit IDs are set; the assertions recognise each unit by these
            // strings.
            keys.ApplovinMaxSdkKey = "max-key";
            keys.AppLovinAndroidBannerAdUnitId = "banner-unit";
            keys.AppLovinAndroidInterstitialAdUnitId = "interstitial-unit";
            keys.AppLovinAndroidRewardedVideoAdUnitId = "rewarded-unit";
            keys.FacebookAppId = "fb-app";
            keys.AdjustAppToken = "adjust-token";
            // This token is the one Adjust is expected to record for an interstitial impression.
            keys.AdjustInterstitialImpressionEvent = "impression-token";
        }

        public override void Dispose()
        {
            // Some tests cut the network, so it is restored here, and the next test starts online
            // even if this one failed midway.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            base.Dispose();
        }

        private void UseMaxAds(params Type[] analyticsPlatforms)
        {
            // Dummy ads are switched off so the MAX platform is the one that serves ads.
            _settings.ShowDummyAds = false;
            _settings.AdPlatformTypeName = typeof(ApplovinMaxAdPlatform).FullName;
            // Analytics platforms are chosen by full type name; calling with no types sets an
            // empty list.
            _settings.AnalyticsPlatformTypeName = analyticsPlatforms.Select(t => t.FullName).ToArray();
        }

        /// <summary>
        /// Returns the most recent event with this name and, when adType is given, a matching
        /// ad_type parameter; Last throws when nothing matches, which fails the test.
        /// </summary>
        private static FB.AppEvent FacebookEvent(string name, string adType = null) =>
            FB.LoggedEvents.Last(e => e.Name == name && (adType == null || e.Parameters.TryGetValue("ad_type", out object type) && (string)type == adType));

        [Fact]
        public void MaxAdsLoadAndShowWithOneCallbackPerShowAndTheirRevenueReachesAnalytics()
        {
            UseMaxAds(typeof(FacebookAnalyticsPlatform));
            // Every impression reports this revenue, and it should come back as the value of the
            // Facebook event.
            MaxSdk.ImpressionRevenue = 0.004;
            // Consent is stored before BootSdk, so it is known from the start.
            StoreConsent(ConsentStatus.Accepted);
            BootSdk();
            EngineHost.Run(0.3f);
            AdManager ads = MarketingSDK.Ads;
            int loads = 0, closes = 0;
            ads.OnInterstitialLoaded += (platform, unit) => loads++;
            // A cooldown of zero lets the second interstitial show right after the first one
            // closes.
            ads.SetInterstitialCooldown(0f);
            Assert.Equal("max-key", MaxSdk.SdkKey);
            // The user ID passed to MAX is the device's unique identifier.
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, MaxSdk.UserId);

            ads.ShowBanner();
            EngineHost.Step();
            Assert.True(MaxSdk.Banners["banner-unit"].Visible);
            // 150 is the banner height the manager is expected to report.
            Assert.Equal(150f, ads.GetBannerHeight());
            Assert.Equal(0.004, FacebookEvent("ad_impression", "banner").Parameters["value"]);

            for (int show = 1; show <= 2; show++)
            {
                Assert.True(ads.IsInterstitialAvailable());
                ads.ShowInterstitial(() => closes++);
                EngineHost.Step();
                Assert.Equal("interstitial-unit", MaxSdk.AdOnScreen);
                // The close callback must not run while the ad is still on screen, and it must run
                // once per show: after show n, closes equals n.
                Assert.Equal(show - 1, closes);
                MaxSdk.CloseAd();
                EngineHost.Run(0.1f);
                Assert.Equal(show, closes);
                // The load at boot happened before the handler was attached, so each counted load
                // is the reload that follows a close.
                Assert.Equal(show, loads);
            }
            FB.AppEvent impression = FacebookEvent("ad_impression", "interstitial");
            Assert.Equal("USD", impression.Parameters["fb_currency"]);
            Assert.Equal(0.004, impression.Parameters["value"]);

            var rewards = new List<bool>();
            ads.ShowRewarded(rewards.Add, "Shop");
            EngineHost.Step();
            // watchedToEnd earns the reward, so the callback receives true exactly once.
            MaxSdk.CloseAd(watchedToEnd: true);
            EngineHost.Run(0.1f);
            Assert.Equal(new[] { true }, rewards);
            Assert.Equal("Shop", FacebookEvent("ad_reward_earned").Parameters["origin"]);
            Assert.Equal("Shop", FacebookEvent("ad_impression", "rewarded").Parameters["origin"]);
            // A rewarded ad is available again after the previous one closes.
            Assert.True(ads.IsRewardedAvailable());
        }

        [Fact]
        public void APlayerClosesTheMaxInterstitialAfterAWinAndTheNextLevelFollows()
        {
            UseMaxAds();
            // DiscardInterstitialCooldown lets the ad open after the very first win.
            _settings.DiscardInterstitialCooldown = true;
            GameManager game = BootGame(Boot.Scenes.PillowThrowing.Id);
            EngineHost.Run(0.3f);
            Assert.True(EngineHost.Click("Start"));
            // A tap 2.7 s after Start is the winning throw, and 3.5 s later the interstitial is
            // already on screen.
            EngineHost.Run(2.7f);
            Tap();
            EngineHost.Run(3.5f);
            Assert.Equal("interstitial-unit", MaxSdk.AdOnScreen);
            // While the ad is on screen, the game stays in Finish.
            Assert.Equal(GameState.Finish, game.GameState);

            Assert.True(EngineHost.Click("MaxAdClose"));
            EngineHost.Run(0.1f);
            Assert.Null(MaxSdk.AdOnScreen);
            Assert.Equal(GameState.Gameplay, game.GameState);
            // Closing the ad moves the game to level index 1, back in Gameplay.
            Assert.Equal(1, game.GameData.PlayerLinearLevelIndex);
        }

        [Fact]
        public void AFailedMaxLoadIsRetriedByTheManager()
        {
            UseMaxAds();
            // With the network down, the first load attempt fails.
            Application.internetReachability = NetworkReachability.NotReachable;
            StoreConsent(ConsentStatus.Accepted);
            BootSdk();
            EngineHost.Run(0.2f);
            // Exactly one interstitial load is requested while offline.
            Assert.Single(MaxSdk.LoadRequests, "interstitial-unit");
            Assert.False(MarketingSDK.Ads.IsInterstitialAvailable());

            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            // Within 2 s of the network returning, the manager retries once, and both ad types
            // become available.
            EngineHost.Run(2f);

            Assert.Equal(2, MaxSdk.LoadRequests.Count(unit => unit == "interstitial-unit"));
            Assert.True(MarketingSDK.Ads.IsInterstitialAvailable());
            Assert.True(MarketingSDK.Ads.IsRewardedAvailable());
        }

        [Fact]
        public void AMaxShowFailureAnswersTheCallerIsReportedAndLoadsAgain()
        {
            UseMaxAds(typeof(FacebookAnalyticsPlatform), typeof(GameAnalyticsPlatform));
            StoreConsent(ConsentStatus.Accepted);
            BootSdk();
            EngineHost.Run(0.3f);
            var results = new List<bool>();

            // DisplayFailure makes the next show fail with this message.
            MaxSdk.DisplayFailure = "Ad expired";
            MarketingSDK.Ads.ShowRewarded(results.Add, "Shop");
            EngineHost.Run(0.1f);

            // The caller still gets an answer, false, and no ad is left on screen.
            Assert.Equal(new[] { false }, results);
            Assert.Null(MaxSdk.AdOnScreen);
            FB.AppEvent failure = FacebookEvent("ad_failed_to_display");
            // Facebook receives the reason as DisplayFailed, not the raw message, together with
            // the origin passed to ShowRewarded.
            Assert.Equal("DisplayFailed", failure.Parameters["ad_fail_to_display_reason"]);
            Assert.Equal("Shop", failure.Parameters["origin"]);
            GameAnalytics.Event gaFailure = GameAnalytics.Events.Single(e => e.Kind == "ad");
            // GameAnalytics records a single ad event: a rewarded video with an undefined error.
            Assert.Equal((GAAdType.RewardedVideo, GAAdError.Undefined), (gaFailure.AdType, gaFailure.AdError));
            // A new rewarded ad is loaded after the failed show.
            Assert.True(MarketingSDK.Ads.IsRewardedAvailable());
        }

        [Fact]
        public void EventsAreCachedUntilEachAnalyticsServiceStartsThenArriveUnderItsNames()
        {
            _settings.AnalyticsPlatformTypeName = new[]
            {
                typeof(FacebookAnalyticsPlatform).FullName, typeof(FirebaseAnalyticsPlatform).FullName, typeof(GameAnalyticsPlatform).FullName
            };
            StoreConsent(ConsentStatus.Accepted);
            BootSdk();
            // RunUntil steps the engine until all three platforms have registered with the
            // manager.
            RunUntil(() => MarketingSDK.Analytics != null && MarketingSDK.Analytics.PlatformCount == 3);
            AnalyticsManager analytics = MarketingSDK.Analytics;

            analytics.LogGenericEventWithParams("Crib bought!", "item", "crib", "price", 3);
            analytics.LogLevelEvent(2, "level_2", LevelStatus.Success, 12.5f);
            analytics.LogRewardedAdRewardEarnedEvent("applovin", "rewarded-unit", "Shop");
            // So far only FirstSession has reached Facebook; the three events logged above are
            // held until the services start.
            Assert.Equal(new[] { "FirstSession" }, FB.LoggedEvents.Select(e => e.Name));
            Assert.Empty(GameAnalytics.Events);

            // Firebase should end with four events and GameAnalytics with three, because
            // GameAnalytics never receives FirstSession.
            RunUntil(() => FirebaseAnalytics.Events.Length == 4 && GameAnalytics.Events.Count == 3);

            Assert.Equal(new[] { "FirstSession", "Crib bought!", "level_complete", "ad_reward_earned" }, FB.LoggedEvents.Select(e => e.Name));
            Assert.Equal(3, FacebookEvent("Crib bought!").Parameters["price"]);
            // A level logged as Success arrives as level_complete, carrying the level ID, number
            // and duration.
            Assert.Equal(new Dictionary<string, object> { ["level_id"] = "level_2", ["level_progress_number"] = 2, ["level_duration_in_seconds"] = 12.5f },
                FacebookEvent("level_complete").Parameters);
            Assert.Equal(new Dictionary<string, object> { ["Adjust"] = "applovin", ["ad_type"] = "rewarded", ["ad_unit_id"] = "rewarded-unit", ["origin"] = "Shop" },
                FacebookEvent("ad_reward_earned").Parameters);

            FirebaseAnalytics.LoggedEvent[] firebase = FirebaseAnalytics.Events;
            // Characters Firebase does not allow in event names are replaced: the space and the
            // "!" in "Crib bought!" both become underscores.
            Assert.Equal(new[] { "FirstSession", "Crib_bought_", "level_complete", "ad_reward_earned" }, firebase.Select(e => e.Name));
            // Integers arrive at Firebase as long (3L), and the float 12.5f arrives as the double
            // 12.5.
            Assert.Equal(new object[] { "crib", 3L }, firebase[1].Parameters.Select(p => p.Value));
            Assert.Equal(new object[] { "level_2", 2L, 12.5 }, firebase[2].Parameters.Select(p => p.Value));
            Assert.NotNull(FirebaseApp.DefaultInstance);

            // Generic and reward events get "Generic:" design IDs, while the level event is keyed
            // by its level ID.
            Assert.Equal(new[] { "Generic:Crib bought!", "level_2", "Generic:RewardedAdRewardEarned:applovin" }, GameAnalytics.Events.Select(e => e.Id));
            GameAnalytics.Event level = GameAnalytics.Events[1];
            Assert.Equal(GAProgressionStatus.Complete, level.ProgressionStatus);
            // The level duration is passed as the LevelTime field.
            Assert.Equal(12.5f, level.Fields["LevelTime"]);
        }

        [Fact]
        public void AFacebookAppLeftToTheServerNeverStartsAndItsEventsWait()
        {
            // With this placeholder app ID, Facebook is never initialised.
            _settings.SDKConfigs.FacebookAppId = "FillThisInOnTheServer";
            _settings.AnalyticsPlatformTypeName = new[] { typeof(FacebookAnalyticsPlatform).FullName };
            StoreConsent(ConsentStatus.Accepted);
            BootSdk();
            EngineHost.Run(0.3f);

            MarketingSDK.Analytics.LogGenericEvent("Tapped");

            Assert.False(FB.InitCalled);
            // Events logged in the meantime are not sent.
            Assert.Empty(FB.LoggedEvents);
        }

        [Fact]
        public void AdjustStartsOnceConsentIsGivenWithTheSettingsTokenAndTracksOnlyThen()
        {
            // The geo check is answered by a local server with the country DE; no consent is
            // stored, so the test waits for the privacy policy panel.
            using var server = new LocalHttpServer(new Dictionary<string, string> { ["/json"] = "{\"countryCode\":\"DE\"}" });
            _settings.GeoCheckURL = server.Url + "json";
            _settings.AppTrackingPlatformTypeName = typeof(AdjustAppTrackingPlatform).FullName;
            _settings.AdjustEnvironment = MLAdjustEnvironment.Production;
            BootSdk();
            RunUntil(() => Object.FindObjectOfType<PrivacyPolicyPanel>() != null);

            MarketingSDK.AppTracking.TrackInterstitialImpressionEvent();
            // Before consent, Adjust has no config, and the tracking call records nothing.
            Assert.Null(Adjust.Config);
            Assert.True(EngineHost.Click("Accept"));
            EngineHost.Run(0.2f);
            // Only this second call, made after Accept, is tracked, so one event is expected.
            MarketingSDK.AppTracking.TrackInterstitialImpressionEvent();

            Assert.Equal("adjust-token", Adjust.Config.AppToken);
            Assert.Equal(AdjustEnvironment.Production, Adjust.Config.Environment);
            Assert.Equal(AdjustLogLevel.Error, Adjust.Config.LogLevel);
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, Adjust.Config.ExternalDeviceId);
            // Accepted consent reaches Adjust as isDataSharable "True" and leaves COPPA compliance
            // off.
            Assert.Equal("True", Adjust.GlobalPartnerParameters["isDataSharable"]);
            Assert.False(Adjust.Config.CoppaCompliantEnabled);
            Assert.Equal(new[] { "impression-token" }, Adjust.TrackedEvents.Select(e => e.EventToken));
        }

        [Fact]
        public void AdjustIsCoppaCompliantForAPlayerWhoRejectedSharing()
        {
            _settings.AppTrackingPlatformTypeName = typeof(AdjustAppTrackingPlatform).FullName;
            StoreConsent(ConsentStatus.Rejected);
            BootSdk();
            EngineHost.Run(0.2f);

            // Rejected consent sends "False" and turns COPPA compliance on.
            Assert.Equal("False", Adjust.GlobalPartnerParameters["isDataSharable"]);
            Assert.True(Adjust.Config.CoppaCompliantEnabled);
        }

        [Fact]
        public void TheTrackingPromptIsShownOnceAndItsAnswerMappedToATTStatus()
        {
            _settings.AppTrackingPlatformTypeName = typeof(AdjustAppTrackingPlatform).FullName;
            StoreConsent(ConsentStatus.Accepted);
            BootSdk();
            EngineHost.Run(0.2f);
            AppTrackingManager tracking = MarketingSDK.AppTracking;
            var answers = new List<ATTStatus>();

            // The first call shows the prompt and answers nothing until the player responds.
            tracking.ShowATTDialogOrGetStatus(answers.Add);
            Assert.Empty(answers);
            // The prompt answer 2 is expected to arrive as Denied.
            Adjust.AnswerAppTrackingPrompt(2);
            // A second call returns the stored status at once without prompting again, so
            // PromptsShown stays at 1.
            tracking.ShowATTDialogOrGetStatus(answers.Add);

            Assert.Equal(new[] { ATTStatus.Denied, ATTStatus.Denied }, answers);
            Assert.Equal(1, Adjust.PromptsShown);
            Assert.Equal(ATTStatus.Denied, tracking.GetATTStatus());
        }
    }
}
