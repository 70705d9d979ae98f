/*
 * Holds one tradable's rigid body and soft-body effect. Throw makes the body dynamic, clears its
 * velocity and gives it one force push; the soft-body toggles and table contact only set
 * squashTimer to 0 or 15000.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _FidgetTradingMiniGame.Scripts
{
    public class Tradable : MonoBehaviour
    {
        public Rigidbody solidBody;

        public float throwingStrength;
        
        public RubberEffect softbodyEffect;

        public bool isScamObject;

        public Action OnGiven; //called when the tradable is given

        private Vector3 forward;
        
        private Vector3 up;

        private bool isUp;

        public void Throw(Vector3 throwTo)
        {
            // Any target at or below 2 is set to 1.95, so 2.0 itself moves down.
            if (throwTo.y <= 2f)
                throwTo.y = 1.95f;

            up = throwTo - Vector3.up;
            // forward works out to Vector3.up for any target, so the push is gravity × -9 plus 3.5
            // up plus 11.5 × (target − up). With g = (0, -9.81, 0) and target (0, 1.95, 0), that
            // is (0, 88.29 + 3.5 + 10.925, 0) ≈ (0, 102.7, 0).
            this.forward = throwTo - up;

            solidBody.isKinematic = false;
            solidBody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
            solidBody.useGravity = true;

            solidBody.GetComponent<ConfigurableJoint>().connectedBody.useGravity = true;
            solidBody.velocity = Vector3.zero;
            solidBody.AddForce((Physics.gravity * -9f) +forward*3.5f + up*11.5f, ForceMode.Force);
        }
        
        public void DisableSoftbody()
        {
            if (softbodyEffect != null)
                softbodyEffect.squashTimer = 15000f;
        }

        public void UpwardForce()
        {
            solidBody.AddRelativeForce(Vector3.forward * 1000f, ForceMode.Force);
        }

        public void EnableSoftbody()
        {
            if (softbodyEffect != null)
                softbodyEffect.squashTimer = 0;
        }

        private void OnCollisionStay(Collision other)
        {
            if (other.gameObject.CompareTag("Table"))
                softbodyEffect.squashTimer = 15000f;
        }
    }
}
