using UnityEngine;

namespace Lanbenex.MarketingSDK.Core.UI
{
    /// <summary>
    /// Marks the SDK's dialog canvas, so the SDK can tell whether one is already in the scene.
    /// </summary>
    public class DialogPanel : MonoBehaviour
    {
    }
}
