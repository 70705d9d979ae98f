using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Lanbenex.MarketingSDK.Core.RemoteConfig
{
    /// <summary>
    /// Fetches the remote values and writes them into the static fields of every [RemoteConfigDefinitionClass] class,
    /// each field named as its key; a field without a remote value keeps its local default.
    /// </summary>
    public class RemoteConfigManager : ManagerBase
    {
        private const string DummyPlatformTypeName = "Lanbenex.MarketingSDK.Dummy.RemoteConfig.DummyRemoteConfigPlatform";

        private RemoteConfigPlatformBase remoteConfigPlatform;
        private Dictionary<string, string> _values = new Dictionary<string, string>();
        private bool _isFetchRequested;

        public event Action OnLoadingCompleted;

        public bool IsLoadingCompleted { get; private set; }

        public bool HasRemoteConfigData => _values.Count > 0;

        public override void Initialize(bool dataSharable, bool isFirstSession, DateTime firstSessionTime)
        {
            string typeName = string.IsNullOrEmpty(servicesSettings.remoteConfigPlatformTypeName)
                ? DummyPlatformTypeName
                : servicesSettings.remoteConfigPlatformTypeName;
            remoteConfigPlatform = (RemoteConfigPlatformBase)Activator.CreateInstance(GetPlatformType(typeName));
            remoteConfigPlatform.OnFetchFinished += RemoteConfigPlatform_OnFetchFinished;
            remoteConfigPlatform.Initialize(dataSharable);
            DataSharableUtility.AddListener(OnDataSharableChanged);
            if (_isFetchRequested)
            {
                remoteConfigPlatform.Fetch();
            }
        }

        protected override void OnDataSharableChanged(bool dataSharable)
        {
            remoteConfigPlatform.DataSharableChanged(dataSharable);
        }

        /// <summary>
        /// Asked for before this manager is initialized, the fetch starts then.
        /// </summary>
        public void StartFetchRequest()
        {
            _isFetchRequested = true;
            remoteConfigPlatform?.Fetch();
        }

        public bool HasKey(string key)
        {
            return _values.ContainsKey(key);
        }

        public string GetString(string key)
        {
            return _values.TryGetValue(key, out string value) ? value : string.Empty;
        }

        /// <summary>
        /// Drops the fetched values; the fields keep what was written into them.
        /// </summary>
        public void ResetData()
        {
            _values = new Dictionary<string, string>();
        }

        private void RemoteConfigPlatform_OnFetchFinished(Dictionary<string, string> values)
        {
            _values = values;
            foreach (FieldInfo field in RemoteConfigFields())
            {
                if (values.TryGetValue(field.Name, out string value))
                {
                    field.SetValue(null, Parse(value, field.FieldType));
                }
            }

            IsLoadingCompleted = true;
            OnLoadingCompleted?.Invoke();
        }

        private static IEnumerable<FieldInfo> RemoteConfigFields()
        {
            return typeof(RemoteConfigManager).Assembly.GetTypes()
                .Where(type => type.IsDefined(typeof(RemoteConfigDefinitionClassAttribute), false))
                .SelectMany(type => type.GetFields(BindingFlags.Public | BindingFlags.Static));
        }

        /// <summary>
        /// Numbers and flags are read in the invariant culture; an array is a comma-separated list.
        /// </summary>
        private static object Parse(string value, Type type)
        {
            if (type.IsArray)
            {
                string[] items = value.Split(',', StringSplitOptions.RemoveEmptyEntries);
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    array.SetValue(Parse(items[i].Trim(), type.GetElementType()), i);
                }
                return array;
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
