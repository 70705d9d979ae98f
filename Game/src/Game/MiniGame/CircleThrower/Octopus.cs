/*
 * Spins an octopus body and three tentacles without end, using looping LeanTween rotations that
 * restart from their start angle each loop. Every enable cancels old tweens and zeroes the
 * rotations before starting new ones, and OnDisable cancels them. Awake gathers the tentacles
 * before the first enable, and there must be at least three.
 */
using DG.Tweening;
using UnityEngine;

namespace Game.MiniGame.CircleThrower
{
    public class Octopus : MonoBehaviour
    {
        [SerializeField] private Transform bodyTransform;

        private Tentacle[] _tentacles;

        private void Awake()
        {
            _tentacles = GetComponentsInChildren<Tentacle>();
        }

        private void OnEnable()
        {
            LeanTween.cancel(bodyTransform.gameObject);
            // Zeroed so each tentacle's target angle is measured from 0 rather than from where the
            // last loop stopped.
            bodyTransform.rotation = Quaternion.Euler(0, 0, 0);
            foreach (var tentacle in _tentacles)
            {
                LeanTween.cancel(tentacle.gameObject);
                tentacle.transform.rotation = Quaternion.Euler(0, 0, 0);
            }
            RotateBody();
            // Each tentacle loops over 15 s, turning 360, 120 and 240 degrees respectively before
            // jumping back.
            LeanTween.rotateZ(_tentacles[0].gameObject, _tentacles[0].transform.rotation.eulerAngles.z - 360, 15f)
                .setLoopClamp().setEase(LeanTweenType.linear);
            LeanTween.rotateZ(_tentacles[1].gameObject, _tentacles[1].transform.rotation.eulerAngles.z - 120, 15f)
                .setLoopClamp().setEase(LeanTweenType.linear);
            LeanTween.rotateZ(_tentacles[2].gameObject, _tentacles[2].transform.rotation.eulerAngles.z - 240f, 15f)
                .setLoopClamp().setEase(LeanTweenType.linear);
        }

        private void OnDisable()
        {
            LeanTween.cancel(bodyTransform.gameObject);
            foreach (var tentacle in _tentacles)
            {
                LeanTween.cancel(tentacle.gameObject);
            }
        }

        private void RotateBody()
        {
            // A random starting angle, after which the body turns one full circle every 50 s.
            bodyTransform.rotation = Quaternion.Euler(0, 0, Random.Range(-360f, 360f));
            LeanTween.rotateZ(bodyTransform.gameObject, bodyTransform.rotation.eulerAngles.z - 360, 50f)
                .setLoopClamp().setEase(LeanTweenType.linear);
        }
    }
} 
