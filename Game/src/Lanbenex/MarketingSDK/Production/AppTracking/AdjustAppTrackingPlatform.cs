/*
 * Starts the Adjust SDK and forwards event tokens and App Tracking Transparency requests to it.
 * Initialize adds a data-sharing partner parameter, builds an AdjustConfig from the settings and
 * the player id with logging callbacks, and starts the SDK. It then sets IsInitialized, which
 * TrackEvent checks before it sends anything. ShowATTDialogOrGetStatus asks Adjust for tracking
 * authorization only while its cached status is NotDetermined, and otherwise answers from that
 * cache.
 */
using System;
using com.adjust.sdk;
using UnityEngine;

namespace Lanbenex.MarketingSDK.Production.AppTracking
{
    public class AdjustAppTrackingPlatform : Core.AppTracking.AppTrackingPlatformBase
    {
        private readonly string AdjustAppToken = Core.MarketingSDK.Settings.SDKConfigs.AdjustAppToken;
        /// <summary>
        /// Converted with a cast, so the settings value is taken by its underlying number and not
        /// by its name.
        /// </summary>
        private readonly AdjustEnvironment AdjustEnvironment = (AdjustEnvironment)Core.MarketingSDK.Settings.AdjustEnvironment;

        /// <summary>
        /// Holds the last status the authorization callback returned. It starts at the enum's
        /// default value and is set only inside ShowATTDialogOrGetStatus.
        /// </summary>
        private Core.AppTracking.ATTStatus ATTStatus;
        
        public override void Initialize(bool dataSharable)
        {
            // Added before InitSdk, so it is attached from the first session. bool.ToString sends
            // "True" or "False".
            Adjust.AddGlobalPartnerParameter("isDataSharable", dataSharable.ToString());
            
            // The level is matched by name, and TryParse is case-sensitive by default. A name with
            // no matching AdjustLogLevel member logs an error and falls back to Suppress.
            if (!Enum.TryParse<AdjustLogLevel>(Settings.LogLevel.ToString(), out var adjustLogLevel))
            {
                Debug.LogError("Failed to parse log level");
                adjustLogLevel = AdjustLogLevel.Suppress;
            }

            AdjustConfig adjustConfig = new AdjustConfig(AdjustAppToken, AdjustEnvironment, false);
            adjustConfig.setLogLevel(adjustLogLevel);
            adjustConfig.setEventBufferingEnabled(true);
            adjustConfig.setSendInBackground(true);
            adjustConfig.setLogDelegate(msg => Debug.Log(msg));
            // The player id is used both as the external device id and as the user id.
            adjustConfig.setExternalDeviceId(Core.MarketingSDK.PlayerID);
            adjustConfig.setUserId(Core.MarketingSDK.PlayerID);
            adjustConfig.setLinkMeEnabled(true);
            adjustConfig.setAttributionChangedDelegate((attribution) =>
            {
                Debug.Log("Adjust Changed Attribution!");
                Debug.Log("Tracker token: " + attribution.trackerToken);
                Debug.Log("Network: " + attribution.network);
                Debug.Log("Campaign: " + attribution.campaign);
                Debug.Log("Adgroup: " + attribution.adgroup);
                Debug.Log("Creative: " + attribution.creative);
                Debug.Log("Click label: " + attribution.clickLabel);
                Debug.Log("ADID: " + attribution.adid);
            });
            
            adjustConfig.setSendInBackground(true);
            adjustConfig.setSessionFailureDelegate(SessionFailureCallback);
            adjustConfig.setSessionSuccessDelegate(SessionSuccessCallback);
            adjustConfig.setEventFailureDelegate(EventFailureCallback);
            adjustConfig.setEventSuccessDelegate(EventSuccessCallback);
            adjustConfig.setLinkMeEnabled(true);

            // COPPA compliance keeps Adjust from sharing data with third parties, so it is on for a
            // player who does not allow advertising tracking.
            if (!Core.MarketingSDK.AdvertisingTrackingEnabled)
                adjustConfig.setCoppaCompliantEnabled(true);

            Adjust.InitSdk(adjustConfig);
            // Set as soon as InitSdk returns, not when the session succeeds, so TrackEvent may
            // queue events before the first session.
            IsInitialized = true;
        }

        public static void OnValidate(Core.MarketingSDK marketingSDK)
        {
        }

        public override void DataSharableChanged(bool dataSharable)
        {
        }

        /// <summary>
        /// The four result callbacks only write the readable result to the console.
        /// </summary>
        private void SessionFailureCallback(AdjustSessionFailure failure)
        {
            Debug.Log($"Adjust SessionError: {failure.DebugReadableString()}");
        }
        
        private void SessionSuccessCallback(AdjustSessionSuccess success)
        {
            Debug.Log($"Adjust SessionSuccess:{success.DebugReadableString()}");
        }
        
        private void EventFailureCallback(AdjustEventFailure failure)
        {
            Debug.Log($"Adjust EventError:{failure.DebugReadableString()}");
        }
        
        private void EventSuccessCallback(AdjustEventSuccess success)
        {
            Debug.Log($"Adjust EventSuccess {success.DebugReadableString()}");
        }
        
        public override void TrackEvent(string eventToken)
        {

            // Calls made before Initialize are dropped with an error, not queued.
            if (!IsInitialized)
            {
                Debug.LogError("Adjust SDK is not initialized yet. Please wait for AppTrackingPlatform to initialize.");
                return;
            }

            Debug.Log("Adjust tracking event, eventToken: " + eventToken);
            // The event carries only its token, with no revenue or callback parameters.
            var adjustEvent = new AdjustEvent(eventToken);
            
            Adjust.TrackEvent(adjustEvent);
        }

        public override void UpdateConversionValue(int conversionValue)
        {
        }

        public override void ShowATTDialogOrGetStatus(Action<Core.AppTracking.ATTStatus> callback)
        {
            // A null callback is replaced with a no-op, so the code below can call it without
            // checks.
            if (callback is null)
                callback = _ => { };

            void OnADJATTStatusUpdated(int status)
            {
                // The integer from Adjust is cast to ATTStatus by value and cached, so later calls
                // skip the dialog.
                var attStatus = (Core.AppTracking.ATTStatus)status;
                ATTStatus = attStatus;
                
                callback(attStatus);
            }

            // The request runs only while the cache is NotDetermined. In every other case the
            // cached value is returned at once, on the caller's call.
            if (ATTStatus == Core.AppTracking.ATTStatus.NotDetermined)
                Adjust.RequestAppTrackingAuthorization(OnADJATTStatusUpdated);
            else
                callback(ATTStatus);

        }

        public override Core.AppTracking.ATTStatus GetATTStatus()
        {
            // Reads the live status from Adjust instead of the cached field, so the two can differ
            // before the dialog is shown.
            return (Core.AppTracking.ATTStatus)Adjust.GetAppTrackingAuthorizationStatus();
        }
    }
}
