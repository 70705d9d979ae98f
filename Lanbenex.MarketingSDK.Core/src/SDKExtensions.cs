using UnityEngine;

namespace Lanbenex.MarketingSDK.Core
{
    public static class SDKExtensions
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }

        /// <summary>
        /// Names an SDK canvas and draws it above the game's canvases at the given sorting order.
        /// </summary>
        public static RectTransform ApplySDKLayout(this RectTransform rectTransform, string name, int sortingOrder)
        {
            rectTransform.name = name;
            Canvas canvas = rectTransform.GetComponent<Canvas>();
            if (canvas != null)
            {
                canvas.sortingOrder = sortingOrder;
            }
            return rectTransform;
        }

        /// <summary>
        /// Names an SDK panel, puts it under the parent and anchors it at a height from 0 (bottom) to 1 (top).
        /// </summary>
        public static RectTransform ApplySDKLayout(this RectTransform rectTransform, string name, GameObject parent, float verticalPosition)
        {
            rectTransform.name = name;
            rectTransform.SetParent(parent.transform, false);
            rectTransform.anchorMin = new Vector2(rectTransform.anchorMin.x, verticalPosition);
            rectTransform.anchorMax = new Vector2(rectTransform.anchorMax.x, verticalPosition);
            return rectTransform;
        }
    }
}
