// Stand-ins for the outside services MarketingSDK starts a manager for (deltaDNA, the debug console, AppsFlyer, Facebook,
// Unity, AdMob, IronSource, Moloco, Incent, SuperAwesome): no service is reached here. Each is the plainest manager
// that initializes and logs the events the SDK hands it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lanbenex.MarketingSDK.Core
{
    public abstract class ServiceManagerStandIn : ManagerBase
    {
        public bool IsInitialized { get; private set; }

        public override void Initialize(bool dataSharable, bool isFirstSession, DateTime firstSessionTime)
        {
            IsInitialized = true;
            Debug.Log($"[{GetType().Name}] initialized");
        }

        protected override void OnDataSharableChanged(bool dataSharable)
        {
        }
    }

    public class DDNAManager : ServiceManagerStandIn
    {
        public static void RecordEvent(string eventName, Dictionary<string, object> parameters)
        {
            Debug.Log($"[DDNA] {eventName} {string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value))}");
        }
    }

    public class DebugManager : ServiceManagerStandIn { }

    public class AppsFlyerManager : ServiceManagerStandIn
    {
        public static void __StartAppsFlyerEvent(string eventName)
        {
            Debug.Log($"[AppsFlyer] {eventName}");
        }
    }

    public class FacebookManager : ServiceManagerStandIn { }

    public class UnityManager : ServiceManagerStandIn { }

    public class AdMobManager : ServiceManagerStandIn { }

    public class IronSourceManager : ServiceManagerStandIn { }

    public class MolocoManager : ServiceManagerStandIn { }

    public class IncentManager : ServiceManagerStandIn { }

    public class SuperAwesomeManager : ServiceManagerStandIn { }
}
