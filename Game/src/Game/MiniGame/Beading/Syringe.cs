/*
 * Drives a syringe whose pusher slides along local Y while its child beads show or hide.
 * SetPercentage tweens a 0–1 fill value, and each update places the pusher between the two limits
 * and rechecks every bead. Colors come from SyringeManager on Start or from SetColor.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace Game.MiniGame.Beading
{
    public class Syringe : MonoBehaviour
    {
        [Header("Pusher Settings")]
        public Transform pusher;

        [Header("Pusher Movement Limit")]
        public Vector2 pusherLimitPositions;
        public float beadVisibleOffset;

        [Header("Suction")]
        public Transform insideCup;
        public Transform holderTransform;
        public float speed;

        private BoxBead[] _boxBeads;

        private float _pusherPercentage;
        private Tween _pusherTween;
        public int ColorIndex { get; private set; }
        public bool IsActive { get; private set; }

        /// <summary>
        /// Only beads active at Awake are gathered, in hierarchy order, and that order decides
        /// which ones SetActiveLastBeads keeps.
        /// </summary>
        private void Awake() => _boxBeads = GetComponentsInChildren<BoxBead>();

        private void Start()
        {
            var color = SyringeManager.Instance.CurrentColor;
            // ColorIndex is whatever is already set here, which is 0 unless SetColor ran first.
            SetColor(color, ColorIndex);
        }

        public void SetPercentage(float percentage, float durationToFill = 0.5f, Action endAction = null)
        {
            // The tween starts from the current percentage, so a new call continues from where the
            // pusher is.
            _pusherTween.Kill();
            _pusherTween = DOTween.To(() => _pusherPercentage, x => _pusherPercentage = x, percentage, durationToFill)
                .OnUpdate(() => SetPusherPosition(_pusherPercentage))
                .SetEase(Ease.OutSine).OnComplete(() => { endAction?.Invoke(); });
        }

        public void SetActiveLastBeads(int remainingBeadCount)
        {
            for (int i = 0; i < _boxBeads.Length; i++)
            {
                // With 5 beads and 2 remaining, indices 3 and 4 stay on. A count of 0 or less
                // hides all beads.
                if (i >= _boxBeads.Length - remainingBeadCount)
                {
                    _boxBeads[i].gameObject.SetActive(true);
                }
                else
                {
                    _boxBeads[i].gameObject.SetActive(false);
                }
            }
        }

        private void SetPusherPosition(float percentage)
        {
            // Lerp clamps the percentage, so 0 puts the pusher at the x limit and 1 at the y
            // limit.
            var y = Mathf.Lerp(pusherLimitPositions.x, pusherLimitPositions.y, percentage);
            pusher.transform.localPosition = new Vector3(pusher.transform.localPosition.x, y,
                pusher.transform.localPosition.z);
            CheckBeadsActivation();
        }

        private void CheckBeadsActivation()
        {
            for (int i = 0; i < _boxBeads.Length; i++)
            {
                var beadLocalPos = _boxBeads[i].transform.localPosition;
                var pusherLocalPos = pusher.localPosition;
                var yOffset = beadLocalPos.y - pusherLocalPos.y;

                // A bead stays visible only while its local Y is more than beadVisibleOffset above
                // the pusher's.
                _boxBeads[i].gameObject.SetActive(yOffset > beadVisibleOffset);
            }
        }

        public void SetColor(Color color, int colorIndex)
        {
            ColorIndex = colorIndex;
            for (int i = 0; i < _boxBeads.Length; i++)
            {
                _boxBeads[i].SetColor(color, colorIndex);
            }

            pusher.GetComponent<Pusher>().SetColor(color);
        }

        public void MoveToPoint(Vector3 point, float duration = 0.3f, Action endAction = null)
        {
            transform.DOMove(point, duration).SetEase(Ease.OutSine).OnComplete(() => endAction?.Invoke());
        }

        public void SetActiveSyringe(bool isActive)
        {
            IsActive = isActive;
            gameObject.SetActive(isActive);
        }
    }
}
