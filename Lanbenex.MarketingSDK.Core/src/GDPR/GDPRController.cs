/*
 * Decides whether GDPR consent must be asked for, stores the answer in PlayerPrefs and shows a
 * privacy panel when an answer is needed. StartConsentCheck either finishes at once from the
 * stored status or runs a coroutine on the scene's MarketingSDK that looks up the user's country
 * over HTTP. That lookup either records NotRequired or opens the panel. Closing the panel stores
 * Accepted or Rejected, destroys the panel and ends the check. The tracking status is kept only in
 * memory and feeds FinalConsentStatus.
 */
using System;
using System.Collections;
using Lanbenex.MarketingSDK.Core.AppTracking;
using Lanbenex.MarketingSDK.Core.UI;
using UnityEngine;
using UnityEngine.Networking;

namespace Lanbenex.MarketingSDK.Core.GDPR
{
    public class GDPRController
    {
        /// <summary>
        /// The stored choice, except that a tracking refusal makes it Rejected.
        /// </summary>
        public ConsentStatus FinalConsentStatus =>
            ATTConsentStatus == ATTStatus.Denied || ATTConsentStatus == ATTStatus.Restricted ? ConsentStatus.Rejected : GDPRConsentStatus;
        
        public ConsentStatus GDPRConsentStatus
        {
            // The status is stored as an int under the prefs key. A missing key reads as None, and
            // None is the only value GDPRConsentRequired treats as open.
            get => (ConsentStatus)PlayerPrefs.GetInt(ConsentStatusPrefsKey, (int)ConsentStatus.None);
            protected set
            {
                // The change event is raised on every assignment, even when the value is the same
                // as before.
                PlayerPrefs.SetInt(ConsentStatusPrefsKey, (int)value);
                OnConsentStatusChanged?.Invoke(value);
            }
        }
        /// <summary>
        /// This value is not persisted, so each new controller starts with the enum's default
        /// value.
        /// </summary>
        public ATTStatus ATTConsentStatus { get; private set; }
        
        /// <summary>
        /// IsIOS145OrNewer returns false here, so this is false whatever the tracking status is.
        /// </summary>
        public bool ATTConsentRequired => IsIOS145OrNewer() && ATTConsentStatus == ATTStatus.NotDetermined;
        public bool GDPRConsentRequired => GDPRConsentStatus == ConsentStatus.None;
        public event Action<GDPRConsentRequirmentReason> OnGDPRConsentPanelShown;
        public event Action<bool> OnGDPRConsentPanelClosed;
        public event Action<ConsentStatus> OnConsentStatusChanged;
        public event Action<ATTStatus> OnATTDialogResult;
        public event Action OnConsentCheckFinished;
        private const string ConsentStatusPrefsKey = "GDPRConsentStatus";
        private const string CheckIpUrl = "http://ip-api.com/json";
        private readonly string[] EUCountryList;
        private PrivacyPolicyPanel privacyPolicyPanelPrefab;
        private PrivacyPolicyPanel privacyPolicyPanelInstance;
        private MonoBehaviour MonoHandler { get; set; }
        private Settings Settings { get; set; }
        private AppTrackingManager AppTrackingManager { get; set; }

        /// <summary>
        /// True while the start-up check runs; only it ends in OnConsentCheckFinished.
        /// </summary>
        private bool _isConsentCheckRunning;

        public GDPRController()
        {
            // A MarketingSDK must be in the scene when the controller is constructed, because that
            // instance runs the country-check coroutine.
            MonoHandler = UnityEngine.Object.FindObjectOfType<MarketingSDK>();
            Settings = MarketingSDK.Settings;
            AppTrackingManager = MarketingSDK.AppTracking;
            // The prefab is read once, so later changes to Settings are not seen by this
            // controller.
            privacyPolicyPanelPrefab = Settings.PrivacyPolicyPanelPrefab;
            // Array.IndexOf compares codes exactly, so only upper-case two-letter codes such as
            // "FR" match.
            EUCountryList = new[]
            {
                "AT", "BE", "BG", "HR", "CY", "CZ", "DK", "EE", "FI", "FR", "DE", "GR", "HU", "IE", "IT", "LV", "LT", "LU",
                "MT", "NL", "PL", "PT", "RO", "SK", "SI", "ES", "SE", "IS", "LI", "NO", "GB", "CH"
            };
        }

        /// <summary>
        /// A stored choice answers at once: the check finishes and false is returned. Otherwise the user's country
        /// decides, later: outside the EU consent is not required; in the EU, or when the country can't be told, the
        /// consent panel asks. True is returned and the check finishes through the events.
        /// </summary>
        public bool StartConsentCheck()
        {
            // The flag is set before the early-return path, so the FinishConsentCheck call there
            // still raises OnConsentCheckFinished.
            _isConsentCheckRunning = true;
            // This only replaces an unanswered status. Because NotRequired is persisted, later
            // launches skip the check as well.
            if (Settings.DiscardConsentPanel && GDPRConsentRequired)
            {
                GDPRConsentStatus = ConsentStatus.NotRequired;
            }

            if (!GDPRConsentRequired)
            {
                FinishConsentCheck();
                return false;
            }

            MonoHandler.StartCoroutine(CheckUserCountry());
            return true;
        }

        private IEnumerator CheckUserCountry()
        {
            // A null or empty GeoCheckURL falls back to the built-in address.
            string url = string.IsNullOrEmpty(Settings.GeoCheckURL) ? CheckIpUrl : Settings.GeoCheckURL;
            using (UnityWebRequest request = UnityWebRequest.Get(url))
            {
                yield return request.SendWebRequest();

                // Any failed request opens the panel, and the check stays running until that panel
                // is closed.
                if (request.result != UnityWebRequest.Result.Success)
                {
                    GDPRConsentResultRequired(GDPRConsentRequirmentReason.NetworkError);
                    yield break;
                }

                GeoData geoData = null;
                // If JsonUtility throws on a malformed body, the exception is swallowed and the
                // null result is handled the same way as a reply with no countryCode.
                try
                {
                    geoData = JsonUtility.FromJson<GeoData>(request.downloadHandler.text);
                }
                catch (Exception)
                {
                }

                // For example, {"countryCode":"FR"} matches the list and opens the panel, while
                // {"countryCode":"US"} records NotRequired and finishes the check.
                if (geoData == null || string.IsNullOrEmpty(geoData.countryCode))
                {
                    GDPRConsentResultRequired(GDPRConsentRequirmentReason.GeoDataJsonError);
                }
                else if (Array.IndexOf(EUCountryList, geoData.countryCode) >= 0)
                {
                    GDPRConsentResultRequired(GDPRConsentRequirmentReason.UserCountryObligation);
                }
                else
                {
                    GDPRConsentStatus = ConsentStatus.NotRequired;
                    FinishConsentCheck();
                }
            }
        }

        private void FinishConsentCheck()
        {
            // This guard makes sure that closing a panel opened from in-game requests or tracking
            // results does not raise OnConsentCheckFinished.
            if (!_isConsentCheckRunning)
            {
                return;
            }

            _isConsentCheckRunning = false;
            OnConsentCheckFinished?.Invoke();
        }

        /// <summary>
        /// The user asks to see the consent choice again.
        /// </summary>
        public void ShowGDPRConsentPanel()
        {
            GDPRConsentResultRequired(GDPRConsentRequirmentReason.UserInGameRequest);
        }
        
        private void GDPRConsentResultRequired(GDPRConsentRequirmentReason reason)
        {
            // The panel's handlers are subscribed before the shown event fires, so a close that
            // happens in response to that event is still handled.
            privacyPolicyPanelInstance = UnityEngine.Object.Instantiate(privacyPolicyPanelPrefab);
            privacyPolicyPanelInstance.OnPanelClosed += PrivacyPolicyPanel_OnPanelClosed;
            privacyPolicyPanelInstance.OnTermsOfUseRequested += OpenTermsOfUsePage;
            privacyPolicyPanelInstance.OnPrivacyPolicyRequested += OpenPrivacyPolicyPage;
            OnGDPRConsentPanelShown?.Invoke(reason);
        }

        /// <summary>
        /// After a tracking dialog, asks for the GDPR consent if it is still open.
        /// </summary>
        public void HandleATTDialogResult(ATTStatus dialogResult)
        {
            // The tracking status is stored before the panel opens, so FinalConsentStatus already
            // reflects it when the choice comes back. This method does not raise
            // OnATTDialogResult.
            ATTConsentStatus = dialogResult;
            if (GDPRConsentRequired)
            {
                ShowGDPRConsentPanel();
            }
        }
        
        
        private void PrivacyPolicyPanel_OnPanelClosed(bool accepted)
        {
            // The consent status is written first, which raises OnConsentStatusChanged before the
            // panel is destroyed and before OnGDPRConsentPanelClosed fires.
            GDPRConsentStatus = accepted ? ConsentStatus.Accepted : ConsentStatus.Rejected;
            UnityEngine.Object.Destroy(privacyPolicyPanelInstance.gameObject);
            privacyPolicyPanelInstance = null;
            OnGDPRConsentPanelClosed?.Invoke(accepted);
            FinishConsentCheck();
        }
        
        private void NativeATTDialogResult(ATTStatus dialogAttStatusResult)
        {
            // This is the callback passed to ShowATTDialogOrGetStatus. It records the status and
            // forwards it to OnATTDialogResult.
            ATTConsentStatus = dialogAttStatusResult;
            OnATTDialogResult?.Invoke(dialogAttStatusResult);
        }
        
        private void ATTConsentDialogResultRequired()
        {
            AppTrackingManager.ShowATTDialogOrGetStatus(NativeATTDialogResult);
        }

        public void OpenTermsOfUsePage()
        {
            // The URL is read from SDKConfigs at the time of the call.
            Application.OpenURL(Settings.SDKConfigs.TermsOfUseURL);
        }

        public void OpenPrivacyPolicyPage()
        {
            Application.OpenURL(Settings.SDKConfigs.PrivacyPolicyURL);
        }

        /// <summary>
        /// Only iOS 14.5 and later has the tracking dialog; this build runs on a desktop.
        /// </summary>
        private bool IsIOS145OrNewer()
        {
            return false;
        }
        
        
    }
}
