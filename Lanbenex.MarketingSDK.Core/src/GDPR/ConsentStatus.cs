namespace Lanbenex.MarketingSDK.Core.GDPR
{
    /// <summary>
    /// The numbers are explicit, so reordering members keeps each stored value the same.
    /// </summary>
    public enum ConsentStatus
    {
        /// <summary>
        /// Zero is the default, so a status never set counts as no choice made.
        /// </summary>
        None = 0,      // The status is unknown because the user has not yet made a choice about their consent or privacy request
        Rejected = 1,   // The user has denied consent or made a privacy request to opt-out of data collection
        Accepted = 2,   // The user has given consent or has not made a privacy request to opt-out of data collection
        NotRequired = 3,    // GDPR does not apply to the user. Consent UI requirements are not enforced.
    }
}
