using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace Lanbenex.MarketingSDK.Core
{
    /// <summary>
    /// The SDK's web requests and the events it forwards to the tracking services' frameworks.
    /// </summary>
    public static class NetworkManager
    {
        /// <summary>
        /// Sends the request and ends once it has finished, whatever its result.
        /// </summary>
        public static IEnumerator WaitForCompletion(UnityWebRequest request)
        {
            yield return request.SendWebRequest();
        }

        public static void __SendAppsFlyerFrameworkEvents(string eventName)
        {
            AppsFlyerManager.__StartAppsFlyerEvent(eventName);
        }

        public static void __SendDDNAEvent(string eventName, Dictionary<string, object> parameters)
        {
            DDNAManager.RecordEvent(eventName, parameters);
        }
    }
}
