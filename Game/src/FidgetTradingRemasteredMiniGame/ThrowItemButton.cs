/*
 * Relays clicks from the Button on this GameObject to OnClick subscribers, passing the last
 * assigned ThrowObject, and lets callers toggle interactivity and the thumbnail.
 */
using UnityEngine;
using FidgetTradingRemasteredMiniGame;

namespace FidgetTradingRemasteredMiniGame
{
    [RequireComponent(typeof(RectTransform))]
    public class ThrowItemButton : MonoBehaviour
    {
        [Header("UI")]
        public UnityEngine.UI.Image thumbnailImage;
        public ThrowObject ThrowObject { get; private set; }
        public event System.Action<ThrowObject> OnClick;

        UnityEngine.UI.Button _button;
        private void Awake()
        {
            _button = GetComponent<UnityEngine.UI.Button>();
            // Paired with the removal in OnDestroy, so the Button keeps no listener after this
            // component is destroyed.
            _button.onClick.AddListener(ButtonClick);
        }
        void OnDestroy()
        {
            _button.onClick.RemoveListener(ButtonClick);
        }
        void ButtonClick()
        {
            // Sends null until SetThrowObject has been called.
            OnClick?.Invoke(ThrowObject);
        }
        public void SetThrowObject(ThrowObject throwObject)
        {
            this.ThrowObject = throwObject;
        }
        public void SetEnabled(bool enabled)
        {
            _button.interactable = enabled;
        }
        /// <summary>
        /// The thumbnail shows while the button holds an item.
        /// </summary>
        public void SetItemCount(int count)
        {
            // A count of 0 or less hides the image; 1 shows it.
            thumbnailImage.enabled = count > 0;
        }
    }
}
