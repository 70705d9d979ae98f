using Lanbenex.MarketingSDK.Core.RemoteConfig;
using UnityEngine.Scripting;

namespace Lanbenex.MarketingSDK.Dummy.RemoteConfig
{
    [Preserve]
    public class DummyRemoteConfigPlatform : RemoteConfigPlatformBase
    {
        public override void Initialize(bool dataSharable)
        {

        }

        public override void DataSharableChanged(bool dataSharable)
        {

        }
    }
}
