namespace Lanbenex.MarketingSDK.Core.AppTracking
{
	/// <summary>
	/// Application Tracking Transparency status
	/// Ref:  https://developer.apple.com/documentation/apptrackingtransparency/attrackingmanager/authorizationstatus
	/// </summary>
	public enum ATTStatus
	{
        /// <summary>
        /// -1 lies outside the platform's status range, so it can never collide with a real answer.
        /// </summary>
        NotAvailable = -1, //This value will be sended if  Application Tracking Transparency service not available
        NotDetermined = 0, //User did not responded to the consent panel yet
        /// <summary>
        /// Values 0–3 are explicit so they match the platform's raw status numbers when converted.
        /// </summary>
        Restricted = 1, //"This value indicates that authorization is restricted and the application cannot use the Idfa in this app."
        Denied = 2, //The user explicitly denied authorization for the application to access tracking-enabled Idfa.
        Authorized = 3 // "The user authorized the application for tracking-enabled Idfa access.
    }
}
