/*
 * Pulls the animator's right hand onto handTarget during the IK pass, but only while the target is
 * within 1.5 units of this object.
 */
using UnityEngine;

namespace Game.MiniGame.PoundAndRoll
{
    public class BabyHandIK : MonoBehaviour
    {
        public Transform handTarget;
        private Animator _babyAnimator;

        private void Awake()
        {
            _babyAnimator = GetComponent<Animator>();
            // Without an assigned target an empty one is made, so OnAnimatorIK always has a
            // transform to read.
            if (!handTarget) handTarget = new GameObject("HandTarget").transform;
        }

        private void OnAnimatorIK(int layerIndex)
        {
            if (Vector3.Distance(handTarget.position, transform.position) > 1.5f)
            {
                return;
            }

            _babyAnimator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1f);
            _babyAnimator.SetIKPosition(AvatarIKGoal.RightHand, handTarget.position);
        }
    }
}
