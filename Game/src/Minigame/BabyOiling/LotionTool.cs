/*
 * Holds the lotion bottle's pose and its brief effects: Awake records the starting local pose,
 * Initialize restores it for a new round, and SetActivePosition moves the bottle to a fixed
 * working pose. The two coroutines show the particle or the splat animator for a single frame, and
 * a splat that is not shown raises OnVibrationRequested, which GameLogic passes on.
 */
using System;
using System.Collections;
using MoreMountains.NiceVibrations;
using UnityEngine;

namespace Minigame.BabyOiling
{

    // Physical lotion obj
    public class LotionTool : MonoBehaviour
    {
        // Lotion particle reference
        public GameObject LotionParticle;

        private Vector3 initialPos;
        private Quaternion initialRotation;

        // Activation
        private bool isActivated = false;
        public event Action<HapticTypes> OnVibrationRequested;
        private void Awake() {
            // Captured once in Awake, so Initialize returns the bottle to its pose at load, not to
            // any later pose.
            initialPos = transform.localPosition;
            initialRotation = transform.localRotation;
        }

        internal void Initialize() {
            transform.localPosition = initialPos;
            transform.localRotation = initialRotation;
            
            isActivated = false;
        }

        internal void SetActivePosition() {
            isActivated = true;

            transform.localPosition = new Vector3(0.26f, 1.75f, 0.305f);
            transform.localEulerAngles = new Vector3(85, 85, 0);
        }

        // Show lotion particle activation
        internal IEnumerator LotionParticleController() {
            LotionParticle.SetActive(true);

            // The object is switched off again at the end of the same frame it was switched on.
            yield return new WaitForEndOfFrame();

            LotionParticle.SetActive(false);
        }

        // Show splat animation controller
        internal IEnumerator SplatAnimation(Animator animator) {

            // Whether the splat shows depends on the value from Utils.RandInt; any other result
            // vibrates instead.
            if(Utils.RandInt(1, 3) == 2)
            {
                animator.gameObject.SetActive(true);
                animator.Play("SplatPrefab_Hi");

                yield return new WaitForEndOfFrame();

                animator.gameObject.SetActive(false);
            }
            else
            {
                // Vibrate it
                OnVibrationRequested?.Invoke(HapticTypes.Failure);
            }
        }
    }
}
