/*
 * Picks one random colour and paints it on every renderer of every Tradable in the loaded scenes,
 * inactive ones included, so all of them share the new colour.
 */
using UnityEngine;

namespace _FidgetTradingMiniGame.Scripts
{
    //dresses the tradables in a new random colour
    public class SkinManager : MonoBehaviour
    {
        public void ChangeSkin()
        {
            // The hue can be anything from 0 to 1, the saturation is 0.5 to 0.9 and the value is
            // 0.8 to 1.
            Color skin = Random.ColorHSV(0f, 1f, 0.5f, 0.9f, 0.8f, 1f);
            foreach (Tradable tradable in FindObjectsOfType<Tradable>(true))
            {
                foreach (Renderer tradableRenderer in tradable.GetComponentsInChildren<Renderer>(true))
                    tradableRenderer.material.color = skin;
            }
        }
    }
}
