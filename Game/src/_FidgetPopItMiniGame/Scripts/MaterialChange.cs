using UnityEngine;

namespace _FidgetPopItMiniGame.Scripts
{
    /// <summary>
    /// Gives the pop-it a random bright colour. It tints the shared materials, so the level copy
    /// made from the prefab wears the colour too.
    /// </summary>
    public class MaterialChange : MonoBehaviour
    {
        public Transform popit;

        // popit is set after AddComponent, so the colour is applied in Start.
        private void Start()
        {
            Color color = Random.ColorHSV(0f, 1f, 0.6f, 0.9f, 0.9f, 1f);
            foreach (Renderer popitRenderer in popit.GetComponentsInChildren<Renderer>(true))
            {
                popitRenderer.sharedMaterial.color = color;
            }
        }
    }
}
