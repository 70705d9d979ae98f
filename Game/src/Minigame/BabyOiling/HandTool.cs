using UnityEngine;

namespace Minigame.BabyOiling
{

    // Main script which work physically on this a scene
    public class HandTool : MonoBehaviour
    {
        // Apply lotion to baby
        internal bool LotionApplying(Vector3 dir, GameObject[] availableLotionObjects)
        {
            // Calculate speed
            float speed = PlayerPrefs.GetFloat("HandSpeed", 0.25f);

            // Move with speed
            transform.Translate(dir * (speed * 10) * Time.deltaTime);
            return true;
        }
    }
}
