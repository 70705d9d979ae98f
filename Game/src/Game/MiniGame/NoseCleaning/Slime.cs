/*
 * Poses one slime blob for a normalized progress value. Each of its two curves remaps the value.
 * The results then lerp the local y position between 2.65 and 3.65 and the y scale between 1.0 and
 * 1.1, using the default ranges.
 */
using UnityEngine;

namespace Game.MiniGame.NoseCleaning
{
    public class Slime : MonoBehaviour
    {
        public AnimValues PositionYAnimValues = new AnimValues()
        {
            from = 2.65f,
            to = 3.65f
        };

        public AnimValues ScaleAnimValues = new AnimValues()
        {
            from = 1.0f,
            to = 1.1f
        };

        public void SetAnimationTime(float normalized)
        {
            var t = transform;
            var a1 = PositionYAnimValues.curve.Evaluate(normalized);
            var a2 = ScaleAnimValues.curve.Evaluate(normalized);
            var pos = t.localPosition;
            // Mathf.Lerp clamps its factor, so a curve value of 1.3 still gives y 3.65 with the
            // default range.
            pos.y = Mathf.Lerp(PositionYAnimValues.from, PositionYAnimValues.to, a1);
            t.localPosition = pos;
            var scale = t.localScale;
            scale.y = Mathf.Lerp(ScaleAnimValues.from, ScaleAnimValues.to, a2);
            t.localScale = scale;
        }

        [System.Serializable]
        public struct AnimValues
        {
            public float from;
            public float to;
            public AnimationCurve curve;
        }
    }
}
