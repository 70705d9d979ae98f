using System;
using System.Collections.Generic;

namespace Lanbenex.MarketingSDK.Core.RemoteConfig
{
    /// <summary>
    /// Base for one remote config service. Fetch asks it for the values; a subclass reports them through FetchFinished.
    /// </summary>
    public abstract class RemoteConfigPlatformBase
    {
        public event Action<Dictionary<string, string>> OnFetchFinished;

        public abstract void Initialize(bool dataSharable);

        public abstract void DataSharableChanged(bool dataSharable);

        public abstract void Fetch();

        protected void FetchFinished(Dictionary<string, string> values)
        {
            OnFetchFinished?.Invoke(values);
        }
    }
}
