/*
 * Serializable shape with one public countryCode field, fit for JsonUtility parsing.
 */
using System;
namespace Lanbenex.MarketingSDK.Core.GDPR
{
    [Serializable]
    public class GeoData
    {
        public string countryCode;
    }
}
