/*
 * Stores a look-at point and weight given through LookAt and hands them to the Animator in every
 * IK pass, so the head keeps turning toward the last point given until a new call replaces it.
 */
using DG.Tweening;
using UnityEngine;

namespace Game.MiniGame.FoodBender
{
    [RequireComponent(typeof(Animator))]
    public class HeadIKRotator : MonoBehaviour
    {
        private Animator _animator;

        private Vector3 _targetPos;
        private float _weight;
        private int _layer;

        private void Awake()
        {
            _animator = GetComponent<Animator>();
        }

        public void LookAt(int layer, float weight, Vector3 pos)
        {
            _targetPos = pos;
            _weight = weight;
            _layer = layer;
        }

        private void OnAnimatorIK(int layer)
        {
            _animator.SetLookAtWeight(_weight);
            _animator.SetLookAtPosition(_targetPos);
        }
    }
}
