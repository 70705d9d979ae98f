using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.UI.Widgets
{
    public class GradientColorImage : Image
    {
        [Header("Gradient Settings")]
        public Color backColor;
        public Color foreColor;
        /// <summary>
        /// Range limits only the inspector sliders; values assigned from code are not clamped.
        /// </summary>
        [Range(-1, 1)] public float foreColorPosition;
        [Range(0, 3)] public float foreColorWidth;
        [Range(0, 3)] public float foreColorSolidifyFactor;

        private Material _renderMaterial;
        public Material RenderMaterial => _renderMaterial;

        /// <summary>
        /// The canvas draws with this material instead of the base Image's material.
        /// </summary>
        public override Material materialForRendering => _renderMaterial;

        /// <summary>
        /// The gradient is applied whenever the canvas rebuilds the image before rendering.
        /// </summary>
        public override void Rebuild(CanvasUpdate update)
        {
            base.Rebuild(update);
            if (update == CanvasUpdate.PreRender)
            {
                UpdateGradientMaterial();
            }
        }

        /// <summary>
        /// Writes the gradient settings into the image's own copy of its material, made on first
        /// use. Call it after changing the settings from code.
        /// </summary>
        public void UpdateGradientMaterial()
        {
            if (_renderMaterial == null)
            {
                _renderMaterial = new Material(material);
            }
            _renderMaterial.SetColor("_BackColor", backColor);
            _renderMaterial.SetColor("_ForeColor", foreColor);
            _renderMaterial.SetFloat("_ForeColorPosition", foreColorPosition);
            _renderMaterial.SetFloat("_ForeColorWidth", foreColorWidth);
            _renderMaterial.SetFloat("_ForeColorSolidifyFactor", foreColorSolidifyFactor);
        }
    }
}
