/*
 * Boots the marketing SDK inside the engine host and checks its start-up order (connection check,
 * consent, remote config). It also covers ads, buffered analytics, consent panels, app tracking
 * and the info message. LocalHttpServer answers the ping and geo lookups on loopback so the SDK's
 * real web requests have something to reach. RunUntil steps frames with short real sleeps until
 * those replies land. FailingAdPlatform and LateAnalyticsPlatform are plugged in through the type
 * names in Settings. SdkTestBase snapshots the process-wide Settings as JSON and restores it on
 * Dispose, and it resets data sharing so each boot starts as a new install would.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Lanbenex.MarketingSDK.Core;
using Lanbenex.MarketingSDK.Core.Ads;
using Lanbenex.MarketingSDK.Core.Analytics;
using Lanbenex.MarketingSDK.Core.AppTracking;
using Lanbenex.MarketingSDK.Core.GDPR;
using Lanbenex.MarketingSDK.Core.UI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>A local HTTP server on a free port of 127.0.0.1 that answers each path from a table and keeps the paths asked for.</summary>
    public sealed class LocalHttpServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Filled from the listener thread and read from test threads, hence the lock when adding.
        /// </summary>
        public readonly List<string> Requests = new List<string>();
        public string Url { get; }

        public LocalHttpServer(Dictionary<string, string> answers)
        {
            // Binding port 0 lets the OS choose a free port; the probe is stopped so the
            // HttpListener can take that port for its prefix.
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            // A background thread does not keep the process alive, and the loop ends when the
            // listener stops listening.
            new Thread(() =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    // Closing the listener makes a blocked GetContext throw, which ends the thread
                    // quietly.
                    try { context = _listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
                    string path = context.Request.Url.AbsolutePath;
                    lock (Requests) Requests.Add(path);
                    bool known = answers.TryGetValue(path, out string body);
                    // Unknown paths get a 404 with an empty body; TryGetValue leaves body null in
                    // that case, hence the ?? below.
                    context.Response.StatusCode = known ? 200 : 404;
                    byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Closing stops the listener, which in turn ends the thread's loop.
        /// </summary>
        public void Dispose() => _listener.Close();
    }

    /// <summary>An ad network whose loads all fail, to watch the manager's retries.</summary>
    public class FailingAdPlatform : AdPlatformBase
    {
        /// <summary>
        /// Static because the SDK creates the instance itself; the test resets it to 0 before
        /// booting.
        /// </summary>
        public static int InterstitialLoads;
        public override string PlatformID { get; protected set; } = "Failing";
        /// <summary>
        /// Reports itself initialized at once, so only interstitial loading is exercised.
        /// </summary>
        public override void Initialize(bool dataSharable) => InitializeFinished();
        public override void DataSharableChanged(bool dataSharable) { }
        public override void LoadBanner() { }
        public override void ShowBanner() { }
        public override void HideBanner() { }
        public override float GetBannerHeight() => 0f;
        public override void LoadInterstitial()
        {
            InterstitialLoads++;
            // Every load reports failure immediately, so the count measures only the manager's
            // retry timing.
            InterstitialLoadFinished("Failing", false);
        }
        public override bool IsInterstitialAvailable() => false;
        public override void ShowInterstitial() { }
        public override void LoadRewarded() { }
        public override bool IsRewardedAvailable() => false;
        public override void ShowRewarded() { }
    }

    /// <summary>An analytics service that finishes starting only when told, keeping what it logs.</summary>
    public class LateAnalyticsPlatform : Lanbenex.MarketingSDK.Dummy.Analytics.DummyAnalyticsPlatform
    {
        /// <summary>
        /// Lets the test reach the instance that the SDK created from the type name.
        /// </summary>
        public static LateAnalyticsPlatform Last;
        public readonly List<string> Logged = new List<string>();
        /// <summary>
        /// InitializeFinished is never called here, so the platform stays unstarted until
        /// FinishStarting.
        /// </summary>
        public override void Initialize(bool dataSharable) => Last = this;
        public void FinishStarting()
        {
            // IsInitialized is set before InitializeFinished so that the platform counts as
            // started once the finish is reported.
            IsInitialized = true;
            InitializeFinished();
        }
        public override void LogGenericEvent(string key) => Logged.Add(key);
        /// <summary>
        /// Only the status and the progress index are kept, which is enough to check order.
        /// </summary>
        public override void LogLevelEvent(int levelProgressIndex, string levelID, LevelStatus status, float? time, Tuple<string, object>[] parameters = null) =>
            Logged.Add($"{status} {levelProgressIndex}");
    }

    /// <summary>Tests that boot the marketing SDK: its Settings asset is shared by the process, so what a test changes is put back.</summary>
    public abstract class SdkTestBase : EngineTestBase
    {
        /// <summary>
        /// The same Settings object the SDK reads, so changes made through this field reach the
        /// next boot.
        /// </summary>
        protected readonly Settings _settings = MarketingSDK.Settings;
        private readonly string _savedSettings;

        protected SdkTestBase()
        {
            // Snapshotted before any test edits it.
            _savedSettings = JsonUtility.ToJson(_settings);
            DataSharableUtility.SetDataSharable(false); // as a new app starts, whatever an earlier test consented to
        }

        public override void Dispose()
        {
            // FromJsonOverwrite restores the values into the same object, so anything holding a
            // reference to Settings sees the restored state.
            JsonUtility.FromJsonOverwrite(_savedSettings, _settings);
            base.Dispose();
        }

        protected static MarketingSDK BootSdk() => new GameObject("MarketingSDK").AddComponent<MarketingSDK>();

        /// <summary>
        /// Writing the consent ahead of boot lets the SDK find a decision already stored.
        /// </summary>
        protected static void StoreConsent(ConsentStatus status) => PlayerPrefs.SetInt("GDPRConsentStatus", (int)status);

        /// <summary>Runs frames until the condition holds, letting real time pass for the requests to the local server.</summary>
        protected static void RunUntil(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                // The limit is 10 s of wall-clock time, not game time, because the waits are on
                // real network replies.
                Assert.True(watch.Elapsed.TotalSeconds < 10, "timed out");
                EngineHost.Step();
                // The sleep gives the server thread and the web request time to complete between
                // frames.
                Thread.Sleep(1);
            }
        }
    }

    public class MarketingTests : SdkTestBase
    {
        private readonly List<string> _log = new List<string>();

        public MarketingTests()
        {
            // Record is a named method so that Dispose can unsubscribe it.
            Application.logMessageReceived += Record;
        }

        public override void Dispose()
        {
            Application.logMessageReceived -= Record;
            base.Dispose();
        }

        private void Record(string condition, string stackTrace, LogType type) => _log.Add(condition);

        [Fact]
        public void BootChecksTheConnectionThenConsentThenLoadsRemoteConfigAndKeepsTheSession()
        {
            using var server = new LocalHttpServer(new Dictionary<string, string> { ["/ping"] = "ok" });
            // The connection check pings the local server, so the request can be seen in Requests.
            _settings.InternetCheckMethod = InternetCheckMethod.Ping;
            _settings.InternetCheckURL = server.Url + "ping";
            StoreConsent(ConsentStatus.Accepted);

            BootSdk();
            // The loading panel shows from the moment of boot.
            Assert.True(LoadingPanel.Instance.IsLoading);
            EngineHost.Step();
            RunUntil(() => MarketingSDK.RemoteConfig.IsLoadingCompleted);
            // One extra frame after remote config completes lets the loading panel close.
            EngineHost.Step();

            Assert.Contains("/ping", server.Requests);
            Assert.False(LoadingPanel.Instance.IsLoading);
            Assert.True(MarketingSDK.Ads.IsInitialized);
            // The first-session flag is already 0 once FirstSession has been logged in this boot.
            Assert.Equal(0, PlayerPrefs.GetInt("MarketingSDK_AnalyticsFirstSessionFlag"));
            Assert.Equal("dummy-experiment", PlayerPrefs.GetString("MarketingSDK_LastExperimentID"));
            Assert.True(DataSharableUtility.IsDataSharable);
            Assert.Contains(_log, l => l.StartsWith("[DummyAnalytics] LogGenericEvent FirstSession"));
        }

        [Fact]
        public void TestModeOnTheFirstSessionSkipsOnlyAServiceOfAnotherEnvironment()
        {
            _settings.UseTestModeOnFirstSession = true;
            // Test mode on the first session skips only the service whose credential names another
            // environment; the other service still logs its initialization.
            _settings.ServiceCredentials = new List<ServiceCredential> { new ServiceCredential { ServiceType = "AppsFlyer", Environment = "Test" } };
            StoreConsent(ConsentStatus.Accepted);
            BootSdk();
            EngineHost.Run(0.2f);

            Assert.True(MarketingSDK.Ads.IsInitialized);
            Assert.True(MarketingSDK.RemoteConfig.IsLoadingCompleted);
            Assert.Contains("[DDNAManager] initialized", _log);
            Assert.DoesNotContain("[AppsFlyerManager] initialized", _log);
        }

        [Fact]
        public void RemoteConfigFillsTheDefinitionClassesOnce()
        {
            StoreConsent(ConsentStatus.Accepted);
            BootSdk();
            EngineHost.Step();
            int completions = 0;
            // Subscribed after a single frame, before loading completes, so the count shows the
            // completion fires exactly once.
            MarketingSDK.RemoteConfig.OnLoadingCompleted += () => completions++;
            EngineHost.Run(0.2f);

            Assert.Equal(1, completions);
            Assert.Equal("dummy-experiment", MarketingSDKRemoteConfigs.ExperimentID);
            // Remote values are copied into static definition classes that the game reads
            // directly.
            Assert.Equal(new[] { 2f, 1f }, MarketingSDKRemoteConfigs.InterstitialConversionValueFactors);
            Assert.Equal(3, RemoteConfigs.RateUsAfterLevel);
        }

        [Fact]
        public void AnInterstitialShowsAndClosesWithItsCallbackAndCoolsDown()
        {
            StoreConsent(ConsentStatus.Accepted);
            BootSdk();
            EngineHost.Run(0.2f);
            AdManager ads = MarketingSDK.Ads;
            ads.SetInterstitialCooldown(10f);
            // The cooldown is set to 10 s and restarted, then 11 s pass so that it has run out
            // before the first show.
            ads.ResetInterstitialCooldown();
            EngineHost.Run(11f);
            int closed = 0;

            Assert.True(ads.IsInterstitialAvailable());
            ads.ShowInterstitial(() => closed++);
            // The callback runs only when the ad is closed, not when it is shown.
            Assert.Equal(0, closed);
            Assert.True(EngineHost.Click("InterstitialClose"));
            Assert.Equal(1, closed);
            Assert.Contains(_log, l => l.StartsWith("[DummyAnalytics] LogInterstitialAdImpressionEvent"));

            // Shown again inside the new cooldown, the callback runs at once and no ad opens; the
            // cooldown left lies between 9 and 10 s.
            ads.ShowInterstitial(() => closed++);
            Assert.Equal(2, closed);
            Assert.False(EngineHost.Click("InterstitialClose"));
            Assert.InRange(ads.InterstitialCooldownLeft, 9f, 10f);
        }

        [Fact]
        public void ARewardedAdReportsWhetherTheRewardWasClaimed()
        {
            StoreConsent(ConsentStatus.Accepted);
            BootSdk();
            EngineHost.Run(0.2f);
            var results = new List<bool>();

            // results.Add receives whether the reward was claimed; "Skip" is the placement name
            // that appears in the reward log line.
            MarketingSDK.Ads.ShowRewarded(results.Add, "Skip");
            Assert.True(EngineHost.Click("RewardedClaim"));
            MarketingSDK.Ads.ShowRewarded(results.Add, "Skip");
            Assert.True(EngineHost.Click("RewardedClose"));

            Assert.Equal(new[] { true, false }, results);
            Assert.Contains(_log, l => l == "[DummyAnalytics] LogRewardedAdRewardEarnedEvent Rewarded, DummyRewarded, Skip");
        }

        [Fact]
        public void TheBannerShowsAtItsHeightAndHides()
        {
            StoreConsent(ConsentStatus.Accepted);
            BootSdk();
            EngineHost.Run(0.2f);

            MarketingSDK.Ads.ShowBanner();
            // The reported height is 50 while the banner shows and 0 once it is hidden.
            Assert.Equal(50f, MarketingSDK.Ads.GetBannerHeight());
            MarketingSDK.Ads.HideBanner();
            Assert.Equal(0f, MarketingSDK.Ads.GetBannerHeight());
        }

        [Fact]
        public void AFailedLoadIsRetriedAfterAGrowingDelay()
        {
            // Turning off ShowDummyAds makes the SDK use the platform named by AdPlatformTypeName.
            _settings.ShowDummyAds = false;
            _settings.AdPlatformTypeName = typeof(FailingAdPlatform).AssemblyQualifiedName;
            FailingAdPlatform.InterstitialLoads = 0;
            StoreConsent(ConsentStatus.Accepted);
            BootSdk();
            EngineHost.Run(0.1f);
            // The first load happens within 0.1 s. The second falls between 2.05 and 2.15 s, and
            // the third between 5.95 and 6.25 s, so the delays grow from about 2 s to about 4 s.
            Assert.Equal(1, FailingAdPlatform.InterstitialLoads);

            EngineHost.Run(2.05f);
            Assert.Equal(2, FailingAdPlatform.InterstitialLoads);
            EngineHost.Run(3.8f);
            Assert.Equal(2, FailingAdPlatform.InterstitialLoads);
            EngineHost.Run(0.3f);
            Assert.Equal(3, FailingAdPlatform.InterstitialLoads);

            int calls = 0;
            // With no interstitial loaded, the callback runs at once.
            MarketingSDK.Ads.ShowInterstitial(() => calls++);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void EventsWaitForALatePlatformAndAreReplayedOnceItStarts()
        {
            _settings.AnalyticsPlatformTypeName = new[] { typeof(LateAnalyticsPlatform).AssemblyQualifiedName };
            StoreConsent(ConsentStatus.Accepted);
            BootSdk();
            EngineHost.Run(0.1f);

            MarketingSDK.Analytics.LogLevelEvent(4, "1", LevelStatus.Start, null);
            MarketingSDK.Analytics.LogGenericEvent("Tapped");
            // Events logged before the platform has started are held; only FirstSession has
            // reached it so far.
            Assert.Equal(new[] { "FirstSession" }, LateAnalyticsPlatform.Last.Logged);

            LateAnalyticsPlatform.Last.FinishStarting();
            MarketingSDK.Analytics.LogLevelEvent(4, "1", LevelStatus.Success, 3f);

            // Once the platform starts, the held events are replayed in their original order, and
            // the new event follows them directly.
            Assert.Equal(new[] { "FirstSession", "Start 4", "Tapped", "Success 4" }, LateAnalyticsPlatform.Last.Logged);
        }

        [Fact]
        public void AStoredConsentDecidesWithoutAPanel()
        {
            // A stored rejection means no panel is shown, remote config still loads, and data
            // sharing stays off.
            StoreConsent(ConsentStatus.Rejected);
            BootSdk();
            EngineHost.Run(0.2f);

            Assert.Null(Object.FindObjectOfType<PrivacyPolicyPanel>());
            Assert.True(MarketingSDK.RemoteConfig.IsLoadingCompleted);
            Assert.False(DataSharableUtility.IsDataSharable);
        }

        [Fact]
        public void AnEuUserIsAskedAndAcceptingStoresTheConsent()
        {
            // The geo lookup returns an EU country code and no consent is stored, so the privacy
            // panel must appear, with the loading panel hidden while it asks.
            using var server = new LocalHttpServer(new Dictionary<string, string> { ["/json"] = "{\"countryCode\":\"DE\"}" });
            _settings.GeoCheckURL = server.Url + "json";
            BootSdk();
            EngineHost.Step();
            var changes = new List<ConsentStatus>();
            MarketingSDK.GDPRController.OnConsentStatusChanged += changes.Add;
            RunUntil(() => Object.FindObjectOfType<PrivacyPolicyPanel>() != null);
            Assert.False(LoadingPanel.Instance.IsLoading);

            Assert.True(EngineHost.Click("TermsOfUse"));
            // Opening the terms records their URL, and Accept stores the consent and raises
            // exactly one change.
            Assert.True(EngineHost.Click("Accept"));
            EngineHost.Run(0.2f);

            Assert.Equal(new[] { ConsentStatus.Accepted }, changes);
            Assert.Equal((int)ConsentStatus.Accepted, PlayerPrefs.GetInt("GDPRConsentStatus"));
            Assert.Equal(_settings.SDKConfigs.TermsOfUseURL, Application.OpenedURLs.Last());
            Assert.True(MarketingSDK.RemoteConfig.IsLoadingCompleted);
        }

        [Fact]
        public void ARejectGetsASecondChanceAndAUserOutsideTheEuIsNotAsked()
        {
            using var server = new LocalHttpServer(new Dictionary<string, string> { ["/json"] = "{\"countryCode\":\"FR\"}" });
            _settings.GeoCheckURL = server.Url + "json";
            BootSdk();
            RunUntil(() => Object.FindObjectOfType<PrivacyPolicyPanel>() != null);
            Assert.True(EngineHost.Click("Reject"));
            // The first Reject leaves the stored status at 0, and only RejectAgain stores
            // Rejected.
            Assert.Equal(0, PlayerPrefs.GetInt("GDPRConsentStatus"));
            Assert.True(EngineHost.Click("RejectAgain"));
            Assert.Equal((int)ConsentStatus.Rejected, PlayerPrefs.GetInt("GDPRConsentStatus"));

            // The engine is reset and the consent key deleted, so the second boot behaves as a
            // fresh install.
            EngineHost.Reset();
            PlayerPrefs.DeleteKey("GDPRConsentStatus");
            using var outside = new LocalHttpServer(new Dictionary<string, string> { ["/json"] = "{\"countryCode\":\"US\"}" });
            _settings.GeoCheckURL = outside.Url + "json";
            BootSdk();
            // RemoteConfig can still be null in the first frames after boot, so it is checked
            // before use.
            RunUntil(() => MarketingSDK.RemoteConfig != null && MarketingSDK.RemoteConfig.IsLoadingCompleted);
            Assert.Null(Object.FindObjectOfType<PrivacyPolicyPanel>());
            // Outside the EU no panel is shown and NotRequired is stored.
            Assert.Equal((int)ConsentStatus.NotRequired, PlayerPrefs.GetInt("GDPRConsentStatus"));
        }

        [Fact]
        public void AFailedGeoCheckAsksForConsent()
        {
            // The empty table makes the geo lookup return 404, which the SDK treats as needing
            // consent, so remote config waits on the panel.
            using var server = new LocalHttpServer(new Dictionary<string, string>());
            _settings.GeoCheckURL = server.Url + "json";
            BootSdk();

            RunUntil(() => Object.FindObjectOfType<PrivacyPolicyPanel>() != null);
            Assert.False(MarketingSDK.RemoteConfig.IsLoadingCompleted);
        }

        [Fact]
        public void TrackingReportsItsStatusAndImpressionsRaiseTheConversionValue()
        {
            StoreConsent(ConsentStatus.Accepted);
            BootSdk();
            EngineHost.Run(0.2f);
            AppTrackingManager tracking = MarketingSDK.AppTracking;
            ATTStatus status = ATTStatus.NotDetermined;

            // The status is delivered through the callback and comes back Authorized.
            tracking.ShowATTDialogOrGetStatus(s => status = s);
            tracking.TrackInterstitialImpressionEvent();
            tracking.TrackInterstitialImpressionEvent();
            tracking.TrackInterstitialImpressionEvent();

            Assert.Equal(ATTStatus.Authorized, status);
            Assert.Equal(3, tracking.ShownInterstitialCount);
            // After three impressions the conversion value is 4, and a matching log line is
            // written.
            Assert.Equal(4, tracking.ConversionValueInt);
            Assert.Contains("[AppsFlyer] Conversion04", _log);
        }

        [Fact]
        public void AnInfoMessageFadesInHoldsAndFadesOut()
        {
            StoreConsent(ConsentStatus.Accepted);
            BootSdk();
            EngineHost.Step();
            // Passing true also finds the panel while it is inactive.
            InfoDialogPanel info = Object.FindObjectOfType<InfoDialogPanel>(true);

            info.ShowInfoMessage("No ad to show");
            EngineHost.Run(0.2f);
            // The message is about half faded in at 0.2 s and fully shown by 1.2 s. It is about
            // half faded out at 1.7 s, and by 2.2 s the panel is deactivated with its text left in
            // place.
            Assert.InRange(info.infoMessagePanel.alpha, 0.4f, 0.6f);
            EngineHost.Run(1f);
            Assert.Equal(1f, info.infoMessagePanel.alpha);
            EngineHost.Run(0.5f);
            Assert.InRange(info.infoMessagePanel.alpha, 0.4f, 0.6f);
            EngineHost.Run(0.5f);
            Assert.False(info.gameObject.activeSelf);
            Assert.Equal("No ad to show", info.infoMessageText.text);
        }
    }
}
