// Stand-in for Coffee UIEffect's ShinyEffectForUGUI (Coffee.UIExtensions): a shine band swept across a UI graphic, as plain state.
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    [RequireComponent(typeof(Graphic))]
    public class ShinyEffectForUGUI : MonoBehaviour
    {
        private float m_EffectFactor;

        /// <summary>Where the shine band sits across the graphic, 0..1.</summary>
        public float effectFactor
        {
            get => m_EffectFactor;
            set => m_EffectFactor = Mathf.Clamp(value, 0f, 1f);
        }
    }
}
