using UnityEngine;
using Game.App.Core;
using Game.App.Core.Analytics;
using Game.App.Core.Managers;
using DG.Tweening;
using Game.Haptic;
using UnityEngine.Playables;

namespace Game.MiniGame.ParentSwiping
{
    /// <summary>
    /// Plays the baby-swiping win effects: confetti and a camera roll shake.
    /// </summary>
    public class ParentSwipingCamera : MonoBehaviour
    {
        public ParticleSystem[] confettiParticles;

        // Confetti effect
        public void PlayConfetti()
        {
            // An empty array plays nothing.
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
            App.MiniGame.ParentSwiping.ParentSwiping _controller = GetComponent<App.MiniGame.ParentSwiping.ParentSwiping>();
            // Roll-only shake: 0.5 s, up to 5 degrees on Z, vibrato 100, randomness 90. These are
            // the same values as the pillow-throwing shake.
            _controller.ParentSwipingCamera.transform.DOShakeRotation(0.5f, new Vector3(0, 0, 5), 100, 90);
        }
    }
}
