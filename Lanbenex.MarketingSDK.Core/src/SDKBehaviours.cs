using Lanbenex.MarketingSDK.Core.GDPR;

namespace Lanbenex.MarketingSDK.Core
{
    /// <summary>
    /// What the SDK does once consent is settled, before tracking starts and remote config is fetched.
    /// </summary>
    public static class SDKBehaviours
    {
        /// <summary>
        /// Lets the managers share data when the final consent allows it.
        /// </summary>
        public static void ApplyAwakeBehaviours()
        {
            ConsentStatus consent = MarketingSDK.GDPRController.FinalConsentStatus;
            DataSharableUtility.SetDataSharable(consent == ConsentStatus.Accepted || consent == ConsentStatus.NotRequired);
        }
    }
}
