using System;
using UnityEngine;

namespace Lanbenex.MarketingSDK.Core.UI
{
    /// <summary>
    /// The colours of the SDK's own panels.
    /// </summary>
    [Serializable]
    public class SDKTheme
    {
        public Color backgroundColor = Color.white;
        public Color textColor = Color.black;
    }
}
