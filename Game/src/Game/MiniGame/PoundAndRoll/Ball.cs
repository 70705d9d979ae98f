/*
 * A ball that rides a spline follower until Fall drops it. Fall acts only once: it hands the ball
 * to physics under a new parent, eases the follower's speed to zero and back, and raises
 * OnPoundFinished.
 */
using System;
using DG.Tweening;
using Dreamteck.Splines;
using UnityEngine;

namespace Game.MiniGame.PoundAndRoll
{
    public class Ball : MonoBehaviour
    {
        public bool IsFallen { get; private set; }
        public float thresholdDistance;
        public event Action OnPoundFinished;
        private SplineFollower _splineFollower;
        private Rigidbody _rigidbody;

        private void Awake()
        {
            _splineFollower = GetComponentInChildren<SplineFollower>();
            _splineFollower.onEndReached += SplineFollower_onEndReached;
            _rigidbody = GetComponentInChildren<Rigidbody>();
            // Physics stays off until Fall switches it on.
            _rigidbody.isKinematic = true;
        }

        public void SetSplineFollower(SplineComputer splineComputer)
        {
        }

        private void SplineFollower_onEndReached(double obj)
        {
        }

        public void Fall(Transform ballBox)
        {
            if (IsFallen) return;
            IsFallen = true;
            transform.SetParent(ballBox);
            _rigidbody.isKinematic = false;
            _rigidbody.velocity = Vector3.zero;

            // The speed is stored first so the second tween can restore it: 8 s down to 0, then 8
            // s back up. OnPoundFinished fires right away, not after the tweens.
            var speed = _splineFollower.followSpeed;
            DOTween.To(() => _splineFollower.followSpeed, (x) => _splineFollower.followSpeed = x, 0f, 8f)
                .OnComplete(() =>
                {
                    DOTween.To(() => _splineFollower.followSpeed, (x) => _splineFollower.followSpeed = x, speed, 8f);
                });

            OnPoundFinished?.Invoke();
        }
    }
}
