using System;
using Lanbenex.MarketingSDK.Core.AppTracking;
using Lanbenex.MarketingSDK.Core.UI;
using UnityEngine;

namespace Lanbenex.MarketingSDK.Core.GDPR
{
    public class GDPRController
    {
        public ConsentStatus FinalConsentStatus => default;
        
        public ConsentStatus GDPRConsentStatus { get => default; protected set { } }
        /// <summary>
        /// Only this class can assign the tracking status; callers read it and learn of changes
        /// through OnATTDialogResult.
        /// </summary>
        public ATTStatus ATTConsentStatus { get; private set; }
        
        public bool ATTConsentRequired => default;
        public bool GDPRConsentRequired => default;
        /// <summary>
        /// The argument carries the reason consent is required, so subscribers can tell why the
        /// panel appeared.
        /// </summary>
        public event Action<GDPRConsentRequirmentReason> OnGDPRConsentPanelShown;
        /// <summary>
        /// The flag matches the panel's accepted result passed to PrivacyPolicyPanel_OnPanelClosed.
        /// </summary>
        public event Action<bool> OnGDPRConsentPanelClosed;
        public event Action<ConsentStatus> OnConsentStatusChanged;
        public event Action<ATTStatus> OnATTDialogResult;
        public event Action OnConsentCheckFinished;
        /// <summary>
        /// This key names the stored consent status, so changing it makes earlier saved choices
        /// unreadable.
        /// </summary>
        private const string ConsentStatusPrefsKey = "GDPRConsentStatus";
        private const string CheckIpUrl = "http://ip-api.com/json";
        private readonly string[] EUCountryList;
        private PrivacyPolicyPanel privacyPolicyPanelPrefab;
        /// <summary>
        /// This is kept apart from the prefab field so the panel can be tracked separately from its
        /// template.
        /// </summary>
        private PrivacyPolicyPanel privacyPolicyPanelInstance;
        private MonoBehaviour MonoHandler { get; set; }
        private Settings Settings { get; set; }
        private AppTrackingManager AppTrackingManager { get; set; }
        public void StartConsentCheck()
        {
        }

        public void ShowGDPRConsentPanel()
        {
        }
        
        private void GDPRConsentResultRequired(GDPRConsentRequirmentReason reason)
        {
        }
        
        
        private void PrivacyPolicyPanel_OnPanelClosed(bool accepted)
        {
        }
        
        private void NativeATTDialogResult(ATTStatus dialogAttStatusResult)
        {
        }
        
        private void ATTConsentDialogResultRequired()
        {
        }

        public void OpenTermsOfUsePage()
        {
        }

        public void OpenPrivacyPolicyPage()
        {
        }

        private bool IsIOS145OrNewer()
        {
            return default;
        }
        
        
    }
}
