using UnityEngine;

namespace _FidgetTradingMiniGame.Scripts
{
    //squash and stretch that wobbles a soft fidget and settles as its timer runs; a long timer leaves it still
    public class RubberEffect : MonoBehaviour
    {
        public float squashTimer; //the time since the wobble started

        private const float SquashAmount = 0.15f;
        private const float SquashSpeed = 18f;
        private const float SquashDamping = 3f;
        private Vector3 restScale;

        private void Awake()
        {
            restScale = transform.localScale;
        }

        private void Update()
        {
            squashTimer += Time.deltaTime;
            float squash = SquashAmount * Mathf.Sin(squashTimer * SquashSpeed) * Mathf.Exp(-SquashDamping * squashTimer);
            transform.localScale = new Vector3(restScale.x * (1f + squash), restScale.y * (1f - squash), restScale.z * (1f + squash));
        }
    }
}
