using Lanbenex.MarketingSDK.Core.AppTracking;
using System;
using UnityEngine.Scripting;

namespace Lanbenex.MarketingSDK.Dummy.AppTracking
{
    [Preserve]
    public class DummyAppTrackingPlatform : AppTrackingPlatformBase
    {
        public override void Initialize(bool dataSharable)
        {
        }

        public override void DataSharableChanged(bool dataSharable)
        {

        }

        public override void TrackEvent(string eventKey)
        {

        }

        public override void UpdateConversionValue(int conversionValue)
        {

        }

        /// <summary>
        /// The callback is never invoked, so callers waiting on it get no answer.
        /// </summary>
        public override void ShowATTDialogOrGetStatus(Action<ATTStatus> callback)
        {

        }

        public override ATTStatus GetATTStatus()
        {
            // Always reports Authorized, whatever has or has not been asked.
            return ATTStatus.Authorized;
        }
    }
}
