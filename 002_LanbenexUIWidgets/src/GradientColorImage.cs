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

        public override void Rebuild(CanvasUpdate update)
        {
        }

        public void UpdateGradientMaterial()
        {
        }
    }
}
