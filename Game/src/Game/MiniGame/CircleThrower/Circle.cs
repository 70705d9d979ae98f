/*
 * A thrown ring that follows a spline while spinning and reports its result through one static
 * event: true when it sticks on a collider tagged "Target", false when the follower reaches the
 * spline's end. The ring stays hidden until Throw shows it, points the follower at the spline and
 * restarts it. OnEnable and OnDisable pair the follower's end subscription. A hit parents the ring
 * to the target and makes its rigidbody kinematic.
 */
using System;
using Dreamteck.Splines;
using UnityEngine;

namespace Game.MiniGame.CircleThrower
{
    public class Circle : MonoBehaviour
    {
        public SplineFollower SplineFollower;
        public Rigidbody Rigidbody;
        public MeshFilter MeshFilter;
        public MeshRenderer MeshRenderer;
        public int Index { get; private set; }

        /// <summary>
        /// Shared by every ring, so a listener hears the result of any ring's throw.
        /// </summary>
        public static event Action<bool> OnThrowingEnd;
        
        private bool _canHit;
        private float _rotateDirection;
        private bool _rotate;

        private void OnEnable()
        {
            MeshRenderer.enabled = false;
            SplineFollower.onEndReached += SplineFollower_OnEndReached;
        }

        private void OnDisable()
        {
            SplineFollower.onEndReached -= SplineFollower_OnEndReached;
        }

        public void Initialize(int index)
        {
            Index = index;
        }

        public void Throw(float direction, SplineComputer spline)
        {
            MeshRenderer.enabled = true;
            _canHit = true;
            SplineFollower.spline = spline;
            SplineFollower.Restart();
            SplineFollower.follow = true;
            // A zero direction becomes 1 so the ring still spins; otherwise the sign picks the
            // spin way and the size scales it, e.g. -2 gives -60 degrees a frame.
            _rotateDirection = direction == 0 ? 1f : direction;
            _rotate = true;
        }

        private void SplineFollower_OnEndReached(double d)
        {
            // Clearing the flag stops a trigger entered after the end from also counting as a hit.
            _canHit = false;
            OnThrowingEnd?.Invoke(false);
        }

        private void Update()
        {
            if (_rotate)
            {
                // Turns 30 degrees times the direction each frame, with no deltaTime scaling.
                transform.Rotate(Vector3.forward * _rotateDirection * 30f);
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag("Target"))
            {
                return;
            }

            if (!_canHit)
            {
                return;
            }

            // Cleared before reporting, so a throw reports at most one hit. The ring leaves its
            // spline, so it never reports the end too, and parenting makes it move with its target.
            _canHit = false;
            SplineFollower.follow = false;
            transform.SetParent(other.transform);
            Rigidbody.isKinematic = true;
            OnThrowingEnd?.Invoke(true);
        }
    }
} 
