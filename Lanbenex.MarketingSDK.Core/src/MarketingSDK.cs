/*
 * Sets up a group of ad, analytics, tracking, consent and remote config managers under one Unity
 * object, and passes their ad events on to analytics, native logging and attribution calls. Awake
 * keeps a single instance and shows a loading panel. Start creates the managers as child objects,
 * hooks up ad and tracking events, and starts a coroutine that waits for connectivity. Once
 * connectivity is confirmed, a GDPR consent check runs, possibly followed by an ATT dialog, and
 * only then do tracking initialization and the remote config fetch begin. When remote config
 * finishes, the stored experiment ID is compared with the fetched one to decide whether this run
 * counts as a first session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lanbenex.MarketingSDK.Core.Ads;
using Lanbenex.MarketingSDK.Core.AppTracking;
using Lanbenex.MarketingSDK.Core.Analytics;
using Lanbenex.MarketingSDK.Core.GDPR;
using Lanbenex.MarketingSDK.Core.Native;
using Lanbenex.MarketingSDK.Core.RemoteConfig;
using Lanbenex.MarketingSDK.Core.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Lanbenex.MarketingSDK.Core
{
    public partial class MarketingSDK : MonoBehaviour
    {
        #region Constants

        public static readonly string Version = "3.7.1.6";
        /// <summary>
        /// Resource name that the Settings getter passes to Resources.Load, so the settings asset
        /// must sit under a Resources folder with this name.
        /// </summary>
        public static readonly string SettingsFileName = "MarketingSDKSettings";

        /// <summary>
        /// PlayerPrefs keys for state kept across launches. Renaming one makes its stored value
        /// unreachable, so the matching getter would recreate it as if on a first launch.
        /// </summary>
        private const string FirstSessionFlagDataKey = "MarketingSDK_AnalyticsFirstSessionFlag";
        private const string FirstSessionTimeDataKey = "MarketingSDK_FirstSessionTime";
        private const string FirstSessionDateTimeDataKey = "MarketingSDK_FirstSessionDateTime";
        private const string LastExperimentIDDataKey = "MarketingSDK_LastExperimentID";

        #endregion

        #region Fields

        /// <summary>
        /// Shared singleton read by every static accessor below. It is set in Awake and cleared in
        /// OnDestroy only by the instance that owns it.
        /// </summary>
        private static MarketingSDK _instance;
        /// <summary>
        /// Cache for the Settings getter. It stays null until the first successful Resources.Load.
        /// </summary>
        private static Settings _sdkSettings;
        private AdManager _adManager;
        private AppTrackingManager _appTrackingManager;
        private AnalyticsManager _analyticsManager;
        private RemoteConfigManager _remoteConfigManager;
        private NativeController _nativeController;
        private GDPRController _gdprController;
        /// <summary>
        /// Managers in creation order. CreateManager can return null, so a slot here can be null.
        /// </summary>
        private List<ManagerBase> _allManagers;

        /// <summary>
        /// Created hidden in Start by CreateInfoDialogPanel.
        /// </summary>
        private InfoDialogPanel _infoDialogPanel;
        /// <summary>
        /// Real-time timestamp, in seconds since startup, read by
        /// CanTrackRewardedMissedOpportunity. Start seeds it with a negative value so the first
        /// check passes soon after launch.
        /// </summary>
        private float _lastRewardedMissedOpportunityTime;

        // Consent check state to handle platform-specific flow
        private bool _initialConsentCheckDone = false;

        #endregion

        #region Properties

        /// <summary>
        /// Loads the settings asset lazily and caches it. While the asset cannot be found the
        /// result stays null, and every later access tries the load again.
        /// </summary>
        public static Settings Settings
        {
            get
            {
                if (_sdkSettings == null)
                {
                    _sdkSettings = Resources.Load(SettingsFileName) as Settings;
                }

                return _sdkSettings;
            }
        }

        /// <summary>
        /// These accessors dereference _instance, so they throw if read before Awake or after the
        /// instance is destroyed. The manager fields behind them are only assigned in Start, so
        /// until then they return null.
        /// </summary>
        public static AdManager Ads => _instance._adManager;

        public static AppTrackingManager AppTracking => _instance._appTrackingManager;

        public static AnalyticsManager Analytics => _instance._analyticsManager;

        public static RemoteConfigManager RemoteConfig => _instance._remoteConfigManager;

        public static NativeController Native => _instance._nativeController;
        /// <summary>
        /// Stays null until OnInternetConnectionValidated creates the controller, which happens
        /// only after connectivity is confirmed.
        /// </summary>
        public static GDPRController GDPRController => _instance._gdprController;

        #endregion

        #region Internal Getters / Setters

        /// <summary>
        /// Set by first-session logic at startup, and forced to true in
        /// RemoteConfigManager_OnLoadingCompleted when the fetched experiment ID differs from the
        /// stored one. CreateManager reads it to filter managers by environment.
        /// </summary>
        public bool IsFirstSession { get; private set; }

        /// <summary>
        /// On the first read with no stored value, the current UTC time is written, so the first
        /// access fixes the first-session moment. The value is kept as DateTime's default string
        /// form and parsed back with Convert.ToDateTime.
        /// </summary>
        public DateTime FirstSessionDateTime
        {
            get
            {
                if (!PlayerPrefs.HasKey(FirstSessionDateTimeDataKey))
                {
                    FirstSessionDateTime = DateTime.UtcNow;
                }

                return Convert.ToDateTime(PlayerPrefs.GetString(FirstSessionDateTimeDataKey));
            }
            set
            {
                PlayerPrefs.SetString(FirstSessionDateTimeDataKey, value.ToString());
            }
        }

        /// <summary>
        /// Works the same way as FirstSessionDateTime, but stores the twelve-digit number from
        /// GetUtcNowAsLong as a string and parses it back with Convert.ToInt64.
        /// </summary>
        public long FirstSessionTime
        {
            get
            {
                if (!PlayerPrefs.HasKey(FirstSessionTimeDataKey))
                {
                    FirstSessionTime = GetUtcNowAsLong();
                }

                return Convert.ToInt64(PlayerPrefs.GetString(FirstSessionTimeDataKey));
            }
            set
            {
                PlayerPrefs.SetString(FirstSessionTimeDataKey, value.ToString());
            }
        }

        /// <summary>
        /// Uses Unity's reachability state only, so true means a network is available, not that a
        /// request will succeed.
        /// </summary>
        private bool IsConnectedToInternet
        {
            get => Application.internetReachability != NetworkReachability.NotReachable;
        }

        private bool CanTrackRewardedMissedOpportunity
        {
            // Passes once at least the configured cooldown has elapsed since the last recorded
            // time. With a cooldown of 60, Start seeds the time at -45, so the check first passes
            // when realtimeSinceStartup reaches 15, because 15 - (-45) = 60.
            get => (Time.realtimeSinceStartup - _lastRewardedMissedOpportunityTime) >=
                   Settings.MissedRewardedOpportunityCooldown;
        }

        /// <summary>
        /// Defaults to true: the first read with no key stores 1, so a fresh install reports true
        /// until something writes false.
        /// </summary>
        private bool FirstSessionFlagData
        {
            get
            {
                if (!PlayerPrefs.HasKey(FirstSessionFlagDataKey))
                {
                    FirstSessionFlagData = true;
                }

                return PlayerPrefs.GetInt(FirstSessionFlagDataKey) == 1;
            }
            set => PlayerPrefs.SetInt(FirstSessionFlagDataKey, value ? 1 : 0);
        }

        /// <summary>
        /// An empty string means no experiment ID has been recorded yet. The first read stores that
        /// empty value so later reads find the key.
        /// </summary>
        private string LastExperimentID
        {
            get
            {
                if (!PlayerPrefs.HasKey(LastExperimentIDDataKey))
                {
                    LastExperimentID = string.Empty;
                }

                return PlayerPrefs.GetString(LastExperimentIDDataKey);
            }
            set
            {
                PlayerPrefs.SetString(LastExperimentIDDataKey, value);
            }
        }

        #endregion

        #region MonoBehaviour

        /// <summary>
        /// Only the first instance becomes _instance and runs SDKInitialize; the early return keeps
        /// a second copy from showing another loading panel.
        /// </summary>
        private void Awake()
        {
            //sdk is beening destroyed if same instance already exists in scene.
            if (_instance != null)
            {
                Destroy(gameObject);
                return;
            }

            _instance = this;
            SDKInitialize();
        }

        private void Start()
        {
            // Runs before any manager is created, because CreateManager reads IsFirstSession to
            // decide whether to skip a manager.
            UpdateIsFirstSessionLogic();
            CreateInfoDialogPanel();
            // Managers are created in this order, but each Initialize is deferred by
            // DelayedManagerInitialize, so every manager object exists before any of them
            // initializes.
            _allManagers = new List<ManagerBase>
            {
                CreateManager<DDNAManager>(),
                CreateManager<DebugManager>(),
                CreateManager<AppsFlyerManager>(),
                CreateManager<AppTrackingManager>(),
                CreateManager<FacebookManager>(),
                CreateManager<AdManager>(),
                CreateManager<UnityManager>(),
                CreateManager<AdMobManager>(),
                CreateManager<IronSourceManager>(),
                CreateManager<MolocoManager>(),
                CreateManager<IncentManager>(),
                CreateManager<SuperAwesomeManager>(),
                CreateManager<AnalyticsManager>(),
                CreateManager<RemoteConfigManager>(),
                CreateManager<NativeController>()
            };

            // Caches the managers behind the static accessors. The event subscriptions below
            // depend on these fields.
            _adManager = Get<AdManager>();
            _appTrackingManager = Get<AppTrackingManager>();
            _analyticsManager = Get<AnalyticsManager>();
            _remoteConfigManager = Get<RemoteConfigManager>();
            _nativeController = Get<NativeController>();

            _analyticsManager.LogGenericEventWithParams("AD_REVENUE_TRACKING", "SETTING", Settings.TrackAdInfo.ToString());
            Native.SetAppTrackingSettings(Settings.ShowCustomATTDialog);

            _appTrackingManager.OnConversionValueUpdated += AppTrackingManager_OnConversionValueUpdated;
            _adManager.OnBannerLoadRequested += AdManager_OnBannerLoadRequested;
            _adManager.OnBannerLoaded += AdManager_OnBannerLoaded;
            _adManager.OnBannerShowed += AdManager_OnBannerShowed;
            _adManager.OnBannerClicked += AdManager_OnBannerClicked;
            _adManager.OnBannerImpression += AdManager_OnBannerImpression;
            _adManager.OnInterstitialLoadRequested += AdManager_OnInterstitialLoadRequested;
            _adManager.OnInterstitialLoaded += AdManager_OnInterstitialLoaded;
            _adManager.OnInterstitialShowed += AdManager_OnInterstitialShowed;
            _adManager.OnInterstitialShowFailed += AdManager_OnInterstitialShowFailed;
            _adManager.OnInterstitialClicked += AdManager_OnInterstitialClicked;
            _adManager.OnInterstitialImpression += AdManager_OnInterstitialImpression;
            _adManager.OnRewardedLoadRequested += AdManager_OnRewardedLoadRequested;
            _adManager.OnRewardedLoaded += AdManager_OnRewardedLoaded;
            _adManager.OnRewardedShowed += AdManager_OnRewardedShowed;
            _adManager.OnRewardedShowFailed += AdManager_OnRewardedShowFailed;
            _adManager.OnRewardedRewardEarned += AdManager_OnRewardedRewardEarned;
            _adManager.OnRewardedImpression += AdManager_OnRewardedImpression;

            // Seeds the cooldown clock so that missed rewarded opportunities can be tracked 15
            // seconds after startup, rather than only after a full cooldown.
            _lastRewardedMissedOpportunityTime = -(Settings.MissedRewardedOpportunityCooldown - 15);

            // Everything that depends on consent, such as tracking initialization and remote
            // config, starts from this coroutine once connectivity is confirmed.
            StartCoroutine(CheckInternetAndStartSDK());
        }

        /// <summary>
        /// On resume with a network available, asks the ad manager to load a banner. The
        /// null-conditional covers a pause callback that arrives before Start has assigned
        /// _adManager.
        /// </summary>
        private void OnApplicationPause(bool pause)
        {
            if (!pause && IsConnectedToInternet)
            {
                _adManager?.LoadBannerIfHasNotUsed();
            }
        }

        private void OnGUI()
        {
        }

        private void OnValidate()
        {
            // Editor validation hook. It runs the editor utility's check first and then the
            // broadcast step.
            EditorUtil.OnValidate();

            BroadcastOnValidate();
        }

        private void BroadcastOnValidate()
        {
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Resources.Load returns null when the prefab is absent, so this step needs the dialog
        /// prefab under a Resources folder. The panel is configured from Settings and then left
        /// inactive until it is shown.
        /// </summary>
        private void CreateInfoDialogPanel()
        {
            var prefab = Resources.Load("MarketingSDK/LanbenexSDKInfoDialog");

            // The name passed to ApplySDKLayout combines this object's name with the prefab name.
            var sdkObject = (GameObject)Instantiate(prefab);
            sdkObject.GetComponent<RectTransform>()
                .ApplySDKLayout(gameObject.name + "_" + prefab.name, gameObject, 0f);
            sdkObject.GetComponent<InfoDialogPanel>().Initialize(Settings);
            _infoDialogPanel = sdkObject.GetComponent<InfoDialogPanel>();
            _infoDialogPanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Runs from Awake, before Start, so the loading panel is on screen while managers are
        /// created and connectivity is checked. If Settings is missing, it logs and returns before
        /// any UI is built.
        /// </summary>
        private void SDKInitialize()
        {
            if (Settings == null)
            {
                Debug.LogError("Settings file is not loaded. Check SDK files!");
                return;
            }

            GameObject loadingPanelParent = new GameObject("LoadingPanelParent")
            {
                transform =
                {
                    position = transform.position
                }
            };

            var prefab = Resources.Load("MarketingSDK/LanbenexSDKLoading");

            var canvasObject = (GameObject)Instantiate(prefab);

            canvasObject.GetComponent<RectTransform>().ApplySDKLayout(
                gameObject.name + "_" + prefab.name,3);

            // The panel shown here stays up until a consent handler, OnInternetConnectionValidated
            // or RemoteConfigManager_OnLoadingCompleted hides it.
            LoadingPanel.Instance.gameObject.SetActive(true);
            LoadingPanel.Instance.Initialize(Settings.SDKTheme);
            LoadingPanel.Instance.ShowLoading();

            // The startup summary is only logged when debug mode is on.
            if (Settings.DebugMode)
            {
                if (Settings.DebugMode)
                {
                    Debug.Log(string.Format("Version {0} | Environment : {1}",
                        Settings.BundleVersion, Settings.SDKEnvironment));
                    Debug.Log(
                        string.Format(
                            "[SDK] AppTrackingManager is {0}",
                            Settings.AppTrackingActive ? "Active" : "ASleep"));
                    Debug.Log(
                        string.Format(
                            "[SDK] AnalyticsManager is {0}",
                            Settings.AnalyticsActive ? "Active" : "ASleep"));
                    Debug.Log(
                        string.Format(
                            "[SDK] AdManager is {0}",
                            Settings.AdsActive ? "Active" : "ASleep"));
                }
            }
        }

        /// <summary>
        /// The 0.01 second wait moves Initialize past the frame in which Start creates all the
        /// managers.
        /// </summary>
        private IEnumerator DelayedManagerInitialize(ManagerBase manager)
        {
            yield return new WaitForSeconds(0.01f);
            manager.Initialize();
        }

        private void Manager_OnShowUserMessage(string message)
        {
        }

        /// <summary>
        /// Confirms connectivity in one of two ways, chosen by Settings.InternetCheckMethod: an
        /// HTTP GET to a configured URL, or polling Unity's reachability state. If every attempt
        /// fails, the coroutine ends without calling OnInternetConnectionValidated, so consent and
        /// remote config never start from here.
        /// </summary>
        private IEnumerator CheckInternetAndStartSDK()
        {
            if (Settings.InternetCheckMethod == InternetCheckMethod.Ping)
            {
                using (UnityWebRequest request = UnityWebRequest.Get(Settings.InternetCheckURL))
                {
                    // UnityWebRequest.timeout is in seconds. Only this first request sets it.
                    request.timeout = Settings.PingInternetCheckTimeOut;

                    Coroutine pingCoroutine = StartCoroutine(NetworkManager.WaitForCompletion(request));

                    // The retry window below is measured from this point, so time spent waiting on
                    // the first request uses up part of that window.
                    float startTime = Time.realtimeSinceStartup;

                    yield return pingCoroutine;

                    // Any result other than a connection or protocol error counts as connected.
                    if (request.result != UnityWebRequest.Result.ConnectionError &&
                        request.result != UnityWebRequest.Result.ProtocolError)
                    {
                        OnInternetConnectionValidated();
                    }
                    else
                    {
                        float currentTime = Time.realtimeSinceStartup;

                        // Retries every InternetCheckingInterval seconds until the window closes.
                        // With a timeout of 10, an interval of 2 and a first failure after 0.5 s,
                        // retries start at about 2.5, 4.5 and so on, and the last one starts
                        // before 10 s have elapsed.
                        while ((currentTime - startTime) < Settings.PingInternetCheckTimeOut)
                        {
                            yield return new WaitForSeconds(Settings.InternetCheckingInterval);

                            using (var reTryRequest = UnityWebRequest.Get(Settings.InternetCheckURL))
                            {
                                if (Settings.DebugMode)
                                    Debug.Log("JOB | Retry request started at " + Time.realtimeSinceStartup);

                                yield return StartCoroutine(NetworkManager.WaitForCompletion(reTryRequest));

                                if (reTryRequest.result != UnityWebRequest.Result.ConnectionError &&
                                    reTryRequest.result != UnityWebRequest.Result.ProtocolError)
                                {
                                    if (Settings.DebugMode)
                                        Debug.Log("JOB | Retry successful at " + Time.realtimeSinceStartup);

                                    OnInternetConnectionValidated();

                                    // Ends the coroutine at once so OnInternetConnectionValidated
                                    // runs only once.
                                    yield break;
                                }

                                currentTime = Time.realtimeSinceStartup;
                            }
                        }
                    }
                }
            }
            else
            {
                if (Settings.DebugMode)
                    Debug.Log("JOB | RAW Request Started");

                float startTime = Time.realtimeSinceStartup;

                // If a network is already reported, validation happens straight away; otherwise
                // reachability is polled each interval until the timeout.
                if (!IsConnectedToInternet)
                {
                    while ((Time.realtimeSinceStartup - startTime) < Settings.PingInternetCheckTimeOut)
                    {
                        if (IsConnectedToInternet)
                        {
                            if (Settings.DebugMode)
                                Debug.Log("JOB | RAW Request Connected in " + (Time.realtimeSinceStartup - startTime));

                            OnInternetConnectionValidated();

                            // Leaving the loop keeps OnInternetConnectionValidated from being
                            // called again.
                            break;
                        }
                        else
                        {
                            yield return new WaitForSeconds(Settings.InternetCheckingInterval);
                        }

                        if (Settings.DebugMode)
                            Debug.Log(
                                "JOB | RAW Request Could not connect in "
                                + Settings.PingInternetCheckTimeOut.ToString("0.00") + " seconds");
                    }
                }
                else
                {
                    OnInternetConnectionValidated();
                }
            }

            yield return null;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Creates a new GDPRController on every call and subscribes the consent handlers before
        /// starting the check, so no event raised during StartConsentCheck is missed.
        /// </summary>
        private void OnInternetConnectionValidated()
        {
            if (Settings.DebugMode)
                Debug.Log("JOB | Internet Connection Validated");

            _gdprController = new GDPRController();

            _gdprController.OnConsentCheckFinished += GDPRController_OnConsentCheckFinished;
            _gdprController.OnGDPRConsentPanelShown += GDPRController_OnGDPRConsentPanelShown;
            _gdprController.OnGDPRConsentPanelClosed += GDPRController_OnGDPRConsentPanelClosed;
            _gdprController.OnATTDialogResult += GDPRController_OnATTDialogResult;

            // A true result leaves the loading panel visible, and hiding it falls to the consent
            // event handlers. Otherwise the panel is hidden straight away.
            if (_gdprController.StartConsentCheck())
            {
                return;
            }

            LoadingPanel.Instance.HideLoading();
        }

        private void GDPRController_OnGDPRConsentPanelShown(GDPRConsentRequirmentReason reason)
        {
            LoadingPanel.Instance.HideLoading();
        }

        private void GDPRController_OnGDPRConsentPanelClosed(bool accepted)
        {
            LoadingPanel.Instance.HideLoading();
        }

        /// <summary>
        /// One of two paths into tracking setup. If ShowATTDialog returns true, nothing more
        /// happens here, and the same steps run later in GDPRController_OnATTDialogResult.
        /// </summary>
        private void GDPRController_OnConsentCheckFinished()
        {
            Debug.Log($"[MCSDK] MarketingSDK : GDPRController_OnConsentCheckFinished");
            LoadingPanel.Instance.HideLoading();

            // Flag show ATT dialog for edit mode
            Native.SetEditorModeAllowShowATTDialog(Settings.EditorAllowShowATTDialog);

            // If it's not iOS, handle initialization immediately
            if (!Native.ShowATTDialog())
            {
                // Consent decides data sharing before tracking starts with it.
                SDKBehaviours.ApplyAwakeBehaviours();
                Debug.Log($"[MCSDK] MarketingSDK : GDPRController_OnConsentCheckFinished AppTracking InitLogic");
                AppTracking.InitLogic();
                // Subscribes before starting the fetch, so a completion raised during
                // StartFetchRequest still reaches the handler.
                RemoteConfig.OnLoadingCompleted += RemoteConfigManager_OnLoadingCompleted;
                RemoteConfig.StartFetchRequest();
            }
        }

        /// <summary>
        /// The second path into tracking setup. After handing the ATT result to the consent
        /// controller, it runs the same steps as the non-dialog path: awake behaviours, then
        /// AppTracking.InitLogic, then the remote config fetch.
        /// </summary>
        private void GDPRController_OnATTDialogResult(ATTStatus dialogResult)
        {
            // When ATT dialog is finished, show GDPR consent if needed (for platforms not supporting GDPR asking at the beginning of the app)
            _gdprController.HandleATTDialogResult(dialogResult);

            SDKBehaviours.ApplyAwakeBehaviours();
            Debug.Log($"[MCSDK] MarketingSDK : GDPRController_OnATTDialogResult AppTracking InitLogic");
            // Finally notify AppTracking module to initialize
            AppTracking.InitLogic();

            // The subscription comes before the fetch starts so that completion is not missed. The
            // handler removes itself when it runs.
            RemoteConfig.OnLoadingCompleted += RemoteConfigManager_OnLoadingCompleted;
            RemoteConfig.StartFetchRequest();
        }

        /// <summary>
        /// Clears the shared singleton only if this object owns it, so destroying a duplicate from
        /// Awake leaves the live instance in place.
        /// </summary>
        void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }

        /// <summary>
        /// Creates a child GameObject named after the manager type, attaches the manager component
        /// and schedules a deferred Initialize.
        /// </summary>
        private T CreateManager<T>() where T : ManagerBase
        {
            var go = new GameObject(typeof(T).Name);
            go.transform.SetParent(transform);
            // Looks up credentials by the type name with "Manager" removed. Example:
            // AppsFlyerManager matches ServiceType "AppsFlyer". If no entry matches, credentials
            // is null and the manager is created, as it has no environment to differ.
            var credentials = Settings.ServiceCredentials.Find(x => x.ServiceType == typeof(T).Name.Replace("Manager", ""));

            //If first session for manager environment is not equal sdk settings environment then "get" function returns null because manager is not created
            if (Settings.UseTestModeOnFirstSession == true && IsFirstSession == true)
            {
                if (credentials != null && Settings.SDKEnvironment != credentials.Environment)
                {
                    return default;
                }
            }
            // The component is reused if it is already present and added otherwise. Initialize
            // runs in a later frame through DelayedManagerInitialize.
            T manager = go.GetOrAddComponent<T>();

            StartCoroutine(DelayedManagerInitialize(manager));

            return manager;
        }

        #endregion

        #region Native & 3rd Party Callbacks

        /// <summary>
        /// Maps the tracking conversion value to an event name, which goes to the attribution
        /// manager and, when DdnaRun is set, to NetworkManager. Values 0 to 63 give a two-digit
        /// name, so 7 becomes "Conversion07" and 63 becomes "Conversion63". Any value outside that
        /// range, such as -1 or 64, uses SDKEvent.ConversionUndefined.
        /// </summary>
        private void AppTrackingManager_OnConversionValueUpdated()
        {
            int updatedConversion = AppTracking.ConversionValueInt;

            string eventName;

            if (updatedConversion < 0 || updatedConversion > 63)
            {
                eventName = SDKEvent.ConversionUndefined;
            }
            else
            {
                eventName = "Conversion" + updatedConversion.ToString("00");
            }

            AppsFlyerManager.__StartAppsFlyerEvent(eventName);

            if (Settings.DdnaRun)
            {
                NetworkManager.__SendAppsFlyerFrameworkEvents(eventName);
            }
        }
        #endregion

        #region Advertise

        // Banner
        private void AdManager_OnBannerLoadRequested(string adPlatformID, string adUnitID)
        {
            // Each ad callback below follows one pattern: log to the analytics manager, build a
            // parameter dictionary holding the action, platform, ad type and unit name, and send
            // it through Native.LogEvent.
            Analytics.LogBannerAdLoadRequestedEvent(adPlatformID, adUnitID);
            var parameters = new Dictionary<string, object>
            {
                { AnalyticsParameters.AdAction, AnalyticsAdActions.LoadRequest },
                { AnalyticsParameters.AdPlatform, adPlatformID },
                { AnalyticsParameters.AdType, AnalyticsAdTypes.Banner },
                { AnalyticsParameters.AdUnitName, adUnitID },
            };

            Native.LogEvent(AnalyticsEvents.AdLoadRequest, parameters);
        }

        private void AdManager_OnBannerLoaded(string adPlatformID, string adUnitID)
        {
            Analytics.LogBannerAdLoadedEvent(adPlatformID, adUnitID);
            var parameters = new Dictionary<string, object>
            {
                { AnalyticsParameters.AdAction, AnalyticsAdActions.LoadSuccess },
                { AnalyticsParameters.AdPlatform, adPlatformID },
                { AnalyticsParameters.AdType, AnalyticsAdTypes.Banner },
                { AnalyticsParameters.AdUnitName, adUnitID },
            };

            // The same dictionary instance is passed to both native events.
            Native.LogEvent(AnalyticsEvents.AdLoaded, parameters);

            Native.LogEvent(AnalyticsEvents.AdLoadSuccess, parameters);
        }

        /// <summary>
        /// Shown events also send a format-specific impression event and a generic one, start the
        /// matching attribution event, and forward it to NetworkManager when DdnaRun is set.
        /// </summary>
        private void AdManager_OnBannerShowed(string adPlatformID, string adUnitID)
        {
            Analytics.LogBannerAdShownEvent(adPlatformID, adUnitID);
            var parameters = new Dictionary<string, object>
            {
                { AnalyticsParameters.AdAction, AnalyticsAdActions.Impression },
                { AnalyticsParameters.AdPlatform, adPlatformID },
                { AnalyticsParameters.AdType, AnalyticsAdTypes.Banner },
                { AnalyticsParameters.AdUnitName, adUnitID },
            };

            Native.LogEvent(SDKEvent.AdBannerImpression, parameters);
            Native.LogEvent(AnalyticsEvents.AdImpression, parameters);

            AppsFlyerManager.__StartAppsFlyerEvent(SDK.SDKEvent.AdImpression);

            if (Settings.DdnaRun)
            {
                NetworkManager.__SendAppsFlyerFrameworkEvents(SDK.SDKEvent.AdImpression);
            }
        }

        private void AdManager_OnBannerClicked(string adPlatformID, string adUnitID)
        {
            Analytics.LogBannerAdClickedEvent(adPlatformID, adUnitID);
            var parameters = new Dictionary<string, object>
            {
                { AnalyticsParameters.AdAction, AnalyticsAdActions.Click },
                { AnalyticsParameters.AdPlatform, adPlatformID },
                { AnalyticsParameters.AdType, AnalyticsAdTypes.Banner },
                { AnalyticsParameters.AdUnitName, adUnitID },
            };

            Native.LogEvent(AnalyticsEvents.AdImpression, parameters);
        }

        /// <summary>
        /// Impression callbacks that carry AdInfo go only to the analytics manager and the tracking
        /// counters, and send no native event.
        /// </summary>
        private void AdManager_OnBannerImpression(string adPlatformID, string adUnitID, AdInfo adInfo)
        {
            Analytics.LogBannerAdImpressionEvent(adPlatformID, adUnitID, adInfo);
            AppTracking.TrackBannerImpressionEvent();
        }

        // Interstitial
        private void AdManager_OnInterstitialLoadRequested(string adPlatformID, string adUnitID)
        {
            Analytics.LogInterstitialAdLoadRequestedEvent(adPlatformID, adUnitID);
            var parameters = new Dictionary<string, object>
            {
                { AnalyticsParameters.AdAction, AnalyticsAdActions.LoadRequest },
                { AnalyticsParameters.AdPlatform, adPlatformID },
                { AnalyticsParameters.AdType, AnalyticsAdTypes.Interstitial },
                { AnalyticsParameters.AdUnitName, adUnitID },
            };

            Native.LogEvent(AnalyticsEvents.AdLoadRequest, parameters);
        }

        private void AdManager_OnInterstitialLoaded(string adPlatformID, string adUnitID)
        {
            Analytics.LogInterstitialAdLoadedEvent(adPlatformID, adUnitID);
            var parameters = new Dictionary<string, object>
            {
                { AnalyticsParameters.AdAction, AnalyticsAdActions.LoadSuccess },
                { AnalyticsParameters.AdPlatform, adPlatformID },
                { AnalyticsParameters.AdType, AnalyticsAdTypes.Interstitial },
                { AnalyticsParameters.AdUnitName, adUnitID },
            };

            Native.LogEvent(AnalyticsEvents.AdLoaded, parameters);

            Native.LogEvent(AnalyticsEvents.AdLoadSuccess, parameters);
        }

        private void AdManager_OnInterstitialShowed(string adPlatformID, string adUnitID)
        {
            Analytics.LogInterstitialAdShownEvent(adPlatformID, adUnitID);
            var parameters = new Dictionary<string, object>
            {
                { AnalyticsParameters.AdAction, AnalyticsAdActions.Impression },
                { AnalyticsParameters.AdPlatform, adPlatformID },
                { AnalyticsParameters.AdType, AnalyticsAdTypes.Interstitial },
                { AnalyticsParameters.AdUnitName, adUnitID }
            };

            Native.LogEvent(SDKEvent.AdInterstitialImpression, parameters);
            Native.LogEvent(AnalyticsEvents.AdImpression, parameters);

            AppsFlyerManager.__StartAppsFlyerEvent(SDK.SDKEvent.AdInterstitialImpression);

            if (Settings.DdnaRun)
            {
                NetworkManager.__SendAppsFlyerFrameworkEvents(SDK.SDKEvent.AdInterstitialImpression);
            }
        }

        private void AdManager_OnInterstitialShowFailed(string adPlatformID, string adUnitID, AdFailReason adFailReason)
        {
            Analytics.LogInterstitialAdShowFailedEvent(adPlatformID, adUnitID, adFailReason);
            // Unlike the load and show callbacks, failure callbacks add the fail reason's enum
            // name under AdError.
            var parameters = new Dictionary<string, object>
            {
                { AnalyticsParameters.AdAction, AnalyticsAdActions.ShowFail },
                { AnalyticsParameters.AdPlatform, adPlatformID },
                { AnalyticsParameters.AdType, AnalyticsAdTypes.Interstitial },
                { AnalyticsParameters.AdUnitName, adUnitID },
                { AnalyticsParameters.AdError, adFailReason.ToString() }
            };

            Native.LogEvent(AnalyticsEvents.AdLoadFail, parameters);
        }

        private void AdManager_OnInterstitialClicked(string adPlatformID, string adUnitID)
        {
            Analytics.LogInterstitialAdClickedEvent(adPlatformID, adUnitID);
            AppTracking.TrackInterstitialClickEvent();
            var parameters = new Dictionary<string, object>
            {
                { AnalyticsParameters.AdAction, AnalyticsAdActions.Click },
                { AnalyticsParameters.AdPlatform, adPlatformID },
                { AnalyticsParameters.AdType, AnalyticsAdTypes.Interstitial },
                { AnalyticsParameters.AdUnitName, adUnitID }
            };

            Native.LogEvent(AnalyticsEvents.AdImpression, parameters);
        }

        private void AdManager_OnInterstitialImpression(string adPlatformID, string adUnitID, AdInfo adInfo)
        {
            Analytics.LogInterstitialAdImpressionEvent(adPlatformID, adUnitID, adInfo);
            AppTracking.TrackInterstitialImpressionEvent();
        }

        // Rewarded
        private void AdManager_OnRewardedLoadRequested(string adPlatformID, string adUnitID)
        {
            Analytics.LogRewardedAdLoadRequestedEvent(adPlatformID, adUnitID);
            var parameters = new Dictionary<string, object>
            {
                { AnalyticsParameters.AdAction, AnalyticsAdActions.LoadRequest },
                { AnalyticsParameters.AdPlatform, adPlatformID },
                { AnalyticsParameters.AdType, AnalyticsAdTypes.Rewarded },
                { AnalyticsParameters.AdUnitName, adUnitID },
            };

            Native.LogEvent(AnalyticsEvents.AdLoadRequest, parameters);
        }

        private void AdManager_OnRewardedLoaded(string adPlatformID, string adUnitID)
        {
            Analytics.LogRewardedAdLoadedEvent(adPlatformID, adUnitID);
            var parameters = new Dictionary<string, object>
            {
                { AnalyticsParameters.AdAction, AnalyticsAdActions.LoadSuccess },
                { AnalyticsParameters.AdPlatform, adPlatformID },
                { AnalyticsParameters.AdType, AnalyticsAdTypes.Rewarded },
                { AnalyticsParameters.AdUnitName, adUnitID }
            };

            Native.LogEvent(AnalyticsEvents.AdLoaded, parameters);
            Native.LogEvent(AnalyticsEvents.AdLoadSuccess, parameters);
        }

        private void AdManager_OnRewardedShowed(string adPlatformID, string adUnitID, string origin)
        {
            Analytics.LogRewardedAdShownEvent(adPlatformID, adUnitID, origin);
            // Rewarded callbacks also carry the placement origin, which is added under AdOrigin.
            var parameters = new Dictionary<string, object>
            {
                { AnalyticsParameters.AdAction, AnalyticsAdActions.Impression },
                { AnalyticsParameters.AdPlatform, adPlatformID },
                { AnalyticsParameters.AdType, AnalyticsAdTypes.Rewarded },
                { AnalyticsParameters.AdUnitName, adUnitID },
                { AnalyticsParameters.AdOrigin, origin }
            };

            Native.LogEvent(SDKEvent.AdRewardedImpression, parameters);
            Native.LogEvent(AnalyticsEvents.AdImpression, parameters);

            AppsFlyerManager.__StartAppsFlyerEvent(SDK.SDKEvent.AdRewardedImpression);

            if (Settings.DdnaRun)
            {
                NetworkManager.__SendAppsFlyerFrameworkEvents(SDK.SDKEvent.AdRewardedImpression);
            }
        }

        private void AdManager_OnRewardedShowFailed(string adPlatformID, string adUnitID, string origin,
            AdFailReason adFailReason)
        {
            Analytics.LogRewardedAdShowFailedEvent(adPlatformID, adUnitID, origin, adFailReason);
            var parameters = new Dictionary<string, object>
            {
                { AnalyticsParameters.AdAction, AnalyticsAdActions.ShowFail },
                { AnalyticsParameters.AdPlatform, adPlatformID },
                { AnalyticsParameters.AdType, AnalyticsAdTypes.Rewarded },
                { AnalyticsParameters.AdUnitName, adUnitID },
                { AnalyticsParameters.AdOrigin, origin },
                { AnalyticsParameters.AdError, adFailReason.ToString() }
            };

            Native.LogEvent(AnalyticsEvents.AdLoadFail, parameters);
        }

        private void AdManager_OnRewardedRewardEarned(string adPlatformID, string adUnitID, string origin)
        {
            Analytics.LogRewardedAdRewardEarnedEvent(adPlatformID, adUnitID, origin);
            var parameters = new Dictionary<string, object>
            {
                { AnalyticsParameters.AdAction, AnalyticsAdActions.RewardEarned },
                { AnalyticsParameters.AdPlatform, adPlatformID },
                { AnalyticsParameters.AdType, AnalyticsAdTypes.Rewarded },
                { AnalyticsParameters.AdUnitName, adUnitID },
                { AnalyticsParameters.AdOrigin, origin }
            };

            Native.LogEvent("RewardEarned", parameters);
        }

        private void AdManager_OnRewardedImpression(string adPlatformID, string adUnitID, string origin,
            AdInfo adInfo)
        {
            Analytics.LogRewardedAdImpressionEvent(adPlatformID, adUnitID, origin, adInfo);
            AppTracking.TrackRewardedImpressionEvent();
        }

        #endregion

        #region Analysis
        /// <summary>
        /// Runs once per subscription after a remote config fetch. It applies the interstitial
        /// cooldown, makes sure a loading panel exists and hides it, then compares the fetched
        /// experiment ID with the stored one to decide whether this run is a first session.
        /// </summary>
        private void RemoteConfigManager_OnLoadingCompleted()
        {
            // Unsubscribing first keeps a later completion from running this handler a second
            // time.
            RemoteConfig.OnLoadingCompleted -= RemoteConfigManager_OnLoadingCompleted;
            // With DiscardInterstitialCooldown set, the cooldown is 0; otherwise the remote config
            // value is used.
            Ads.SetInterstitialCooldown(Settings.DiscardInterstitialCooldown ? 0f : MarketingSDKRemoteConfigs.InterstitialCooldown);

            //for develop build create new LoadingPanel but for production we dont have to init that again since its not destroyed
            if (!LoadingPanel.Initialized || GameObject.FindObjectOfType<DialogPanel>() == null)
            {
                if (GameObject.FindObjectOfType<DialogPanel>() == null)
                {
                    GameObject loadingPanelParent = new GameObject("LoadingPanelParent")
                    {
                        transform =
                        {
                            position = transform.position
                        }
                    };
                }

                var prefab = Resources.Load("MarketingSDK/LanbenexSDKLoading");
                var canvasObject = (GameObject)Instantiate(prefab);

                canvasObject.GetComponent<RectTransform>()
                    .ApplySDKLayout(
                        gameObject.name + "_" + prefab.name, 3);

                LoadingPanel.Instance.gameObject.SetActive(true);
                LoadingPanel.Instance.Initialize(Settings.SDKTheme);
            }

            LoadingPanel.Instance.HideLoading();

            bool hasBeenSetLastExperimentID = !String.IsNullOrEmpty(LastExperimentID);
            bool hasBeenLoadedRemoteConfigSuccessfully = false;

            // The load flag is read only when an experiment ID key exists. Convert.ToBoolean
            // accepts "True" or "False" in any case, returns false for null, and throws
            // FormatException for other text.
            if (RemoteConfig.HasKey(SDKConstants.RemoteConfig_ExperimentID_Key))
            {
                hasBeenLoadedRemoteConfigSuccessfully = Convert.ToBoolean(RemoteConfig.GetString(SDKConstants.RemoteConfig_LoadConfigFlag));
            }

            if (hasBeenLoadedRemoteConfigSuccessfully)
            {
                string experimentId = RemoteConfig.GetString(SDKConstants.RemoteConfig_ExperimentID_Key);

                Native.LogEvent(SDKEvent.ExperimentIdLogKey,
                    new Dictionary<string, object>
                    {
                        {SDKEvent.ExperimentIdLogKey, experimentId},
                    });

                if (hasBeenSetLastExperimentID)
                {
                    // A stored ID that differs from the fetched one forces IsFirstSession to true.
                    // For example, with "A" stored and "B" fetched, this run is treated as a first
                    // session and "B" is stored. On the next launch "B" matches, so IsFirstSession
                    // keeps the value set at startup.
                    if (!LastExperimentID.Equals(experimentId))
                    {
                        /* Someone changed the SDKConstants.RemoteConfig_ExperimentID_Key on Firebase Analytics. */
                        IsFirstSession = true;
                        Native.LogEvent(SDKEvent.ExperimentIdWarningKey,
                            new Dictionary<string, object>
                            {
                                {SDKEvent.ExperimentIdWarningKey, "IsFirstSessionSet_true"},
                            });
                    }
                }
                else
                {
                    Native.LogEvent(SDKEvent.ExperimentIdWarningKey,
                        new Dictionary<string, object>
                        {
                            {SDKEvent.ExperimentIdWarningKey, "LastExperimentIDEmpty"},
                        });
                }

                // The fetched ID is stored whether or not it changed, so the next launch compares
                // against it.
                LastExperimentID = experimentId;

                // A run that is not a first session reports the experiment ID. A first session,
                // whether real or forced by an ID change, instead clears the remote config data
                // and logs that reset.
                if (IsFirstSession == false)
                {
                    NetworkManager.__SendDDNAEvent(SDKEvent.ExperimentIdLogKey,
                        new Dictionary<string, object>
                        {
                            { SDKEvent.ExperimentIdLogKey, LastExperimentID },
                        });
                }
                else
                {
                    /* First Session detected due to blank ExperimentID comparison */
                    Native.LogEvent(SDKEvent.ExperimentIdWarningKey,
                        new Dictionary<string, object>
                        {
                            {SDKEvent.ExperimentIdWarningKey, "IsFirstSessionSet_true_IMPORTANT"},
                        });

                    RemoteConfig.ResetData();
                    Native.LogEvent(SDKEvent.RemoteConfigResetData,
                        new Dictionary<string, object>());
                }
            }
            else
            {
                /* host has not been loaded successfully */
                Native.LogEvent(SDKEvent.ExperimentIdWarningKey,
                    new Dictionary<string, object>
                    {
                        {SDKEvent.ExperimentIdWarningKey, "LoadedConfigFlagFalse !IMPORTANT!"},
                    });
            }

            if (Settings.DdnaRun)
            {
                // Reports the fetched experiment ID, the device's unique identifier and the SDK
                // version. RemoteConfig.GetString is called here even if the experiment key is
                // absent.
                NetworkManager.__SendDDNAEvent("FFConfigRead",
                    new Dictionary<string, object>
                    {
                        {
                            "appPersonaConfig",
                            RemoteConfig.GetString(SDKConstants.RemoteConfig_ExperimentID_Key)
                        },
                        {"deviceId", SystemInfo.deviceUniqueIdentifier},
                        {"sdkVersion", SDK.SDKVersion}
                    });
            }

            if (Settings.AnalyticsActive)
            {
                // Whether remote config data is present is reported only for first sessions, and
                // only when analytics and DdnaRun are both enabled.
                if (IsFirstSession && Settings.DdnaRun)
                {
                    NetworkManager.__SendDDNAEvent(SDKEvent.HasRemoteData,
                    new Dictionary<string, object>
                    {
                        {
                            SDKEvent.HasRemoteData,
                            RemoteConfig.HasRemoteConfigData.ToString( )
                        }
                    });
                }
            }

            RemoteConfig.OnLoadingCompleted -= RemoteConfigManager_OnLoadingCompleted;
            RemoteConfig.OnLoadingCompleted -= RemoteConfigManager_OnLoadingCompleted;
        }
        #endregion

        #region Utilities

        /// <summary>
        /// Formats the current UTC time as two-digit year, month, day, hour, minute and second,
        /// then parses it as a number. The result always has twelve digits, ends in 090503 for a
        /// time of 09:05:03, and sorts in time order within one century.
        /// </summary>
        private long GetUtcNowAsLong()
        {
            return long.Parse(DateTime.UtcNow.ToString("yyMMddHHmmss"));
        }

        #endregion
    }
}
