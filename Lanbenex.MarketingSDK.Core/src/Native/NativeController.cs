using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lanbenex.MarketingSDK.Core.Native
{
    /// <summary>
    /// The bridge to the device's native SDK code. This machine is a desktop: events are written to the log and no
    /// tracking dialog exists, so ShowATTDialog reports false and the SDK goes on at once.
    /// </summary>
    public class NativeController : ManagerBase
    {
        public bool AppTrackingSettings { get; private set; }

        public bool EditorModeAllowShowATTDialog { get; private set; }

        public override void Initialize(bool dataSharable, bool isFirstSession, System.DateTime firstSessionTime)
        {
        }

        protected override void OnDataSharableChanged(bool dataSharable)
        {
        }

        public void LogEvent(string eventName, Dictionary<string, object> parameters)
        {
            Debug.Log($"[Native] {eventName} {string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value))}");
        }

        public void SetAppTrackingSettings(bool showCustomATTDialog)
        {
            AppTrackingSettings = showCustomATTDialog;
        }

        public void SetEditorModeAllowShowATTDialog(bool allow)
        {
            EditorModeAllowShowATTDialog = allow;
        }

        /// <summary>
        /// True when a tracking dialog opens and its result comes later; only an iOS device has one.
        /// </summary>
        public bool ShowATTDialog()
        {
            return false;
        }
    }
}
