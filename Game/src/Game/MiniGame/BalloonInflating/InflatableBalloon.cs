/*
 * Turns presses on a pump button into a growing value, CurrentPumpAmount, which other code reads,
 * and reports progress through static events. StartPump arms pumping behind a half-second lockout.
 * Each accepted Pump adds a random amount to a running total, maps it through the curve to a
 * target, tweens CurrentPumpAmount there and re-arms. Passing explosionBlendShapeValue explodes
 * the balloon, and LoseAirInTime runs the value back down.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace Game.MiniGame.BalloonInflating
{
    public class InflatableBalloon : MonoBehaviour
    {
        public static event Action OnPumpStart;
        public static event Action OnPump;
        public static event Action OnPumpFinish;
        public static event Action OnExplode;

        [SerializeField] private SkinnedMeshRenderer balloonMesh;

        [SerializeField] private BlendShapeData blendShapeData;

        //Range of pump count random between two values
        [SerializeField] private Vector2Int pumpCountRange;
        [SerializeField] private float pumpDurationInSecond;
        [SerializeField] private int explosionBlendShapeValue;
        [SerializeField] private AnimationCurve pumpCurve;
        [SerializeField] private Color color;
        //Outline around balloon
        [SerializeField] private GameObject _balloonOutline;
        private int _blendShapeCount;
        private float _currentPumpAmount;
        private PumpState _pumpState;
        private bool _waitForNextPump;
        private Tween _pumpTween;
        private Tween _shakeTween;

        private float _pumpAmount;

        public float CurrentPumpAmount => _currentPumpAmount;
        public SkinnedMeshRenderer BalloonMesh => balloonMesh;

        private void OnEnable()
        {
            _blendShapeCount = balloonMesh.sharedMesh.blendShapeCount;
        }
        
        private void OnDestroy()
        {
            _pumpTween.Kill();
            _shakeTween.Kill();
        }

        public void StartPump()
        {
            OnPumpStart?.Invoke();
            _pumpState = PumpState.Pumping;
            var waitTime = 0.5f;
            //0.5f seconds delay before next pump start
            _waitForNextPump = true;
            // Until this clears after 0.5 s, Pump and FinishPump do nothing, so fast repeated taps
            // or an early release are ignored.
            DOTween.Sequence().AppendInterval(waitTime).AppendCallback(() => _waitForNextPump = false);
        }

        //UI pump button call this function
        public void Pump()
        {
            if (_waitForNextPump || _pumpState != PumpState.Pumping)
                return;

            // Random.Range with ints leaves out the upper bound, so a range of (2, 5) adds 2, 3 or
            // 4.
            var amount = UnityEngine.Random.Range(pumpCountRange.x, pumpCountRange.y);
            _pumpAmount += amount;

            // The curve input falls as the total rises: with explosionBlendShapeValue 100 and a
            // total of 30 it is 0.7, and any total of 100 or more gives 0.
            var normalizedAmount = 1.0f - Mathf.InverseLerp(0, explosionBlendShapeValue, _pumpAmount);

            var curveVal = pumpCurve.Evaluate(normalizedAmount);

            var delta = Mathf.Lerp(blendShapeData.normalizedStartValue, blendShapeData.maxAmount, curveVal);

            // Both running tweens are killed first, so only one tween writes _currentPumpAmount
            // and the outline shakes do not stack.
            _pumpTween.Kill();
            _shakeTween.Kill();
            _pumpTween =
                DOTween.To(() => _currentPumpAmount, x => { _currentPumpAmount = x; }, delta, pumpDurationInSecond)
                    .OnComplete(() =>
                    {
                        _shakeTween = _balloonOutline.transform.DOShakeScale(0.25f, 0.15f);
                        OnPump?.Invoke();
                    });

            // The tween toward the new target has already started, so the balloon still animates
            // on the pump that makes it explode. After that, the Exploded state blocks further
            // pumps.
            if (_pumpAmount > explosionBlendShapeValue)
            {
                Explode();
                return;
            }

            StartPump();
        }

        //When ui pump button up, pump animation stop
        public void FinishPump()
        {
            if (_waitForNextPump || _pumpState != PumpState.Pumping)
                return;

            OnPumpFinish?.Invoke();
            _pumpState = PumpState.PumpEnd;
        }

        public void LoseAirInTime(float duration)
        {
            // startVal is fixed at the call, so the run goes from the total at that moment down to
            // 0 over duration.
            var startVal = _pumpAmount;
            var endVal = 0;

            _pumpTween.Kill();
            // The pumped amount runs down to nothing; each value passes through SetCurrentPump and
            // the curve, not straight into _currentPumpAmount.
            _pumpTween = DOTween.To(() => startVal, SetCurrentPump, endVal, duration).OnComplete(() =>
            {
                // Zeroing both values and returning to Pumping lets a new round start without
                // another StartPump call.
                _currentPumpAmount = 0;
                _pumpAmount = 0;
                _pumpState = PumpState.Pumping;
            });
        }

        //The update the value On value change in the animation
        private void SetCurrentPump(float normalizedValue)
        {
            //The _pumpAmount value may be more than blend shape limit value.so the value is normalized 0-1 to calculate blend shape value
            var x = 1.0f - Mathf.InverseLerp(0, explosionBlendShapeValue, normalizedValue);
            var curveVal = pumpCurve.Evaluate(x);
            var delta = Mathf.Lerp(blendShapeData.normalizedStartValue,
                blendShapeData.maxAmount, curveVal);
            _currentPumpAmount = delta;
        }

        private void Explode()
        {
            _pumpState = PumpState.Exploded;
            OnExplode?.Invoke();
        }

        [Serializable]
        private struct BlendShapeData
        {
            public int index;
            public int maxAmount;
            public float normalizedStartValue;
        }

        private enum PumpState
        {
            /// <summary>
            /// Waiting is the default value, so a new balloon ignores Pump and FinishPump until
            /// StartPump is called.
            /// </summary>
            Waiting = 0,
            Pumping = 1,
            PumpEnd = 2,
            Exploded = 3,
        }
    }
}
