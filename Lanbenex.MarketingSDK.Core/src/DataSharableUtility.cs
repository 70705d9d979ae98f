using System;
using System.Collections.Generic;

namespace Lanbenex.MarketingSDK.Core
{
    /// <summary>
    /// Whether the user lets the SDK share data, as the consent decided; managers listen for changes.
    /// </summary>
    public static class DataSharableUtility
    {
        private static readonly List<Action<bool>> Listeners = new List<Action<bool>>();

        public static bool IsDataSharable { get; private set; }

        public static void AddListener(Action<bool> listener)
        {
            Listeners.Add(listener);
        }

        /// <summary>
        /// Tells the listeners only on a change; a listener whose manager was destroyed is dropped.
        /// </summary>
        public static void SetDataSharable(bool dataSharable)
        {
            if (IsDataSharable == dataSharable)
            {
                return;
            }

            IsDataSharable = dataSharable;
            Listeners.RemoveAll(listener => listener.Target is UnityEngine.Object owner && owner == null);
            foreach (Action<bool> listener in Listeners.ToArray())
            {
                listener(dataSharable);
            }
        }
    }
}
