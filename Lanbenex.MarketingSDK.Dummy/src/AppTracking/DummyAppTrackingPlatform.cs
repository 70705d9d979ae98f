/*
 * Simulates app tracking and the App Tracking Transparency prompt by logging tracked events and
 * conversion values to the Unity console and reporting a fixed Authorized status. Initialize only
 * sets IsInitialized, and the ATT query answers synchronously through GetATTStatus.
 */
using Lanbenex.MarketingSDK.Core.AppTracking;
using System;
using UnityEngine;
using UnityEngine.Scripting;

namespace Lanbenex.MarketingSDK.Dummy.AppTracking
{
    [Preserve]
    public class DummyAppTrackingPlatform : AppTrackingPlatformBase
    {
        public override void Initialize(bool dataSharable)
        {
            IsInitialized = true;
        }

        public override void DataSharableChanged(bool dataSharable)
        {

        }

        public override void TrackEvent(string eventKey)
        {
            Debug.Log($"[DummyAppTracking] TrackEvent {eventKey}");
        }

        public override void UpdateConversionValue(int conversionValue)
        {
            // The value is logged as given; no range is checked and nothing is kept.
            Debug.Log($"[DummyAppTracking] UpdateConversionValue {conversionValue}");
        }

        /// <summary>
        /// No dialog: the callback gets the status at once.
        /// </summary>
        public override void ShowATTDialogOrGetStatus(Action<ATTStatus> callback)
        {
            callback(GetATTStatus());
        }

        public override ATTStatus GetATTStatus()
        {
            // Always reports Authorized, whatever has or has not been asked.
            return ATTStatus.Authorized;
        }
    }
}
