/*
 * Camera effects for the parent-swiping game. PlayConfetti starts every assigned particle system,
 * and ShakeScreen rocks the camera's rotation around Z for half a second.
 */
using UnityEngine;
using DG.Tweening;

namespace Game.MiniGame.ParentSwiping
{
    public class ParentSwipingCamera : MonoBehaviour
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
    }
}
