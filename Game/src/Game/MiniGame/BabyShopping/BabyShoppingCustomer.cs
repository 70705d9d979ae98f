using System;
using DG.Tweening;
using UnityEngine;

namespace Game.MiniGame.BabyShopping
{
    public class BabyShoppingCustomer : MonoBehaviour
    {
        /// <summary>
        /// Hashed once; the strings must match the Animator parameter names.
        /// </summary>
        private static readonly int Happy = Animator.StringToHash("happy");
        private static readonly int Sad = Animator.StringToHash("sad");
        private static readonly int Idle = Animator.StringToHash("idle");
        public Animator customerAnimator;

        private const string PrefabPath = "BabyShopping/Customer";
        private const float WalkInDistance = 5f;
        private const float WalkInDuration = 1f;

        /// <summary>
        /// A new customer from the prefab in Resources, standing at the parent's origin.
        /// </summary>
        public static BabyShoppingCustomer SpawnCustomer(Transform parent)
        {
            return Instantiate(Resources.Load<BabyShoppingCustomer>(PrefabPath), parent);
        }

        /// <summary>
        /// The customer walks in from the side with the item for the word, then stands idle and calls onArrived.
        /// </summary>
        public void SetCustomer(string word, Action onArrived)
        {
            transform.localPosition = Vector3.left * WalkInDistance;
            transform.DOLocalMove(Vector3.zero, WalkInDuration).OnComplete(() =>
            {
                SetIdle();
                onArrived?.Invoke();
            });
        }

        public void GetHappy()
        {
            customerAnimator.SetTrigger(Happy);
        }

        public void GetSad()
        {
            customerAnimator.SetTrigger(Sad);
        }

        public void SetIdle()
        {
            // Idle is a bool, unlike the Happy and Sad triggers, and nothing here sets it back to
            // false.
            customerAnimator.SetBool(Idle, true);
        }
    }
}
