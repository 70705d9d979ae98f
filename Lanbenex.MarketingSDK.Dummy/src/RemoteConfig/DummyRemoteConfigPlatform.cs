/*
 * Loads remote config values from a text asset in Resources and hands them to FetchFinished
 * synchronously, before Fetch returns.
 */
using System.Collections.Generic;
using System.Text.Json;
using Lanbenex.MarketingSDK.Core.RemoteConfig;
using UnityEngine;
using UnityEngine.Scripting;

namespace Lanbenex.MarketingSDK.Dummy.RemoteConfig
{
    /// <summary>
    /// Serves the remote values from the DummyRemoteConfig data file, each key with its value as text.
    /// </summary>
    [Preserve]
    public class DummyRemoteConfigPlatform : RemoteConfigPlatformBase
    {
        private const string ValuesFileName = "DummyRemoteConfig";

        public override void Initialize(bool dataSharable)
        {

        }

        public override void DataSharableChanged(bool dataSharable)
        {

        }

        public override void Fetch()
        {
            TextAsset valuesFile = Resources.Load<TextAsset>(ValuesFileName);
            // With no asset, an empty dictionary is passed. The JSON must be a single object whose
            // values are all strings, since a number, bool or nested object makes Deserialize
            // throw.
            FetchFinished(valuesFile != null
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(valuesFile.text)
                : new Dictionary<string, string>());
        }
    }
}
