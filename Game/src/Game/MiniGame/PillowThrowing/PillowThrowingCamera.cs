/*
 * Camera effects for the pillow-throwing game. PlayConfetti starts each assigned particle system,
 * while ShakeScreen and ShakeScreenSoft rock the rotation around Z.
 */
using UnityEngine;
using DG.Tweening;

namespace Game.MiniGame.PillowThrowing
{
    public class PillowThrowingCamera : MonoBehaviour
    {
        public ParticleSystem[] confettiParticles;

        // Confetti effect
        public void PlayConfetti()
        {
            if (confettiParticles.Length > 0)
            {
                foreach (var item in confettiParticles)
                {
                    item.Play();
                }
            }
        }

        // Shake effect
        public void ShakeScreen()
        {
            transform.DOShakeRotation(0.5f, new Vector3(0, 0, 5), 100, 90);
        }

        // Shake effect
        public void ShakeScreenSoft()
        {
            // The soft shake lasts 0.25 s instead of 0.5, with 4 degrees instead of 5 and vibrato
            // 75 instead of 100.
            transform.DOShakeRotation(0.25f, new Vector3(0, 0, 4), 75, 90);
        }
    }
}
