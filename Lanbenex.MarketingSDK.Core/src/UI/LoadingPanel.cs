/*
 * A full-screen cover that is shown and hidden only through its CanvasGroup's alpha and raycast
 * blocking, never by deactivating the object. Initialize copies the theme's colours and sets the
 * static Initialized flag. Nothing in the class resets that flag.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.MarketingSDK.Core.UI
{
    /// <summary>
    /// The SDK's full-screen loading cover, shown while it starts; the last one created is the instance.
    /// </summary>
    public class LoadingPanel : MonoBehaviour
    {
        public CanvasGroup canvasGroup;

        public Image backgroundImage;

        public TextMeshProUGUI loadingText;

        public static LoadingPanel Instance { get; private set; }

        public static bool Initialized { get; private set; }

        /// <summary>
        /// Any alpha above zero counts as loading, so a partly faded panel still reports true.
        /// </summary>
        public bool IsLoading => canvasGroup.alpha > 0f;

        private void Awake()
        {
            // Each Awake overwrites Instance, so when several panels exist the last one to wake
            // wins.
            Instance = this;
        }

        public void Initialize(SDKTheme theme)
        {
            backgroundImage.color = theme.backgroundColor;
            loadingText.color = theme.textColor;
            Initialized = true;
        }

        public void ShowLoading()
        {
            canvasGroup.alpha = 1f;
            // Blocking raycasts keeps taps from reaching the UI underneath while the cover shows.
            canvasGroup.blocksRaycasts = true;
        }

        public void HideLoading()
        {
            canvasGroup.alpha = 0f;
            canvasGroup.blocksRaycasts = false;
        }
    }
}
