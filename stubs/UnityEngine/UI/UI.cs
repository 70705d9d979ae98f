// Stand-in for Unity UI (UnityEngine.UI): graphics, buttons, toggles, sliders, canvases and canvas groups as plain state.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public partial class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        private Material m_Material;
        public virtual Material material { get => m_Material ? m_Material : defaultMaterial; set => m_Material = value; }
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public partial class MaskableGraphic : Graphic { }

    public partial class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public float fillAmount { get; set; } = 1f;
    }

    public partial class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public partial class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>Whether a click reaches it: active, enabled, interactable and no parent CanvasGroup blocking.</summary>
        internal bool IsClickable()
        {
            if (!isActiveAndEnabled || !interactable) return false;
            // Every CanvasGroup up the chain is checked, while Unity stops at a group that ignores
            // parent groups.
            foreach (CanvasGroup group in GetComponentsInParent<CanvasGroup>())
                if (!group.interactable || !group.blocksRaycasts) return false;
            return true;
        }

        internal virtual void Click() { }
    }

    public partial class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        internal override void Click() => onClick.Invoke();
    }

    public partial class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        private bool m_IsOn;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void SetIsOnWithoutNotify(bool value) => m_IsOn = value;
        internal override void Click() => isOn = !isOn;
    }

    public partial class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        private float m_Value;
        /// <summary>
        /// Changing minValue or maxValue does not clamp the current value again, unlike Unity,
        /// whose setters clamp the value to the new range.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    [RequireComponent(typeof(RectTransform))]
    public partial class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public Camera worldCamera { get; set; }
    }

    public partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public partial class Sprite : Object { }
}
