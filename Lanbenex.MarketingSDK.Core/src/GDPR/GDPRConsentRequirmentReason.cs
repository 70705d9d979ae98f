/*
 * Reasons consent is required: network or geo errors, country, request.
 */
namespace Lanbenex.MarketingSDK.Core.GDPR
{
    public enum GDPRConsentRequirmentReason
    {
        NetworkError,
        GeoDataJsonError,
        UserCountryObligation,
        UserInGameRequest
    }
}
