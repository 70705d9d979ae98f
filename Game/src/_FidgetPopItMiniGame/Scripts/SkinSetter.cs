using UnityEngine;

namespace _FidgetPopItMiniGame.Scripts
{
    /// <summary>
    /// The looks a bubble can wear, one child object each; only the chosen one is shown.
    /// </summary>
    public class SkinSetter : MonoBehaviour
    {
        public GameObject[] skins;

        public void SetSkin(int index)
        {
            for (int i = 0; i < skins.Length; i++)
            {
                skins[i].SetActive(i == index);
            }
        }
    }
}
