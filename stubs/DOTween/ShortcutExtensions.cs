// Stand-in for DOTween (DG.Tweening): shortcut tweens on Transform, Material and any Component (DOKill/DOComplete).
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        private static Vector3 With(Vector3 v, int axis, float x)
        {
            if (axis == 0) v.x = x; else if (axis == 1) v.y = x; else v.z = x;
            return v;
        }

        private static Tweener<float> Axis(Transform target, bool local, int axis, float endValue, float duration) =>
            DOTween.To(() => Get(local ? target.localPosition : target.position, axis), x =>
            {
                if (local) target.localPosition = With(target.localPosition, axis, x);
                else target.position = With(target.position, axis, x);
            }, endValue, duration).SetTarget(target);

        private static Tweener<float> ScaleAxis(Transform target, int axis, float endValue, float duration) =>
            DOTween.To(() => Get(target.localScale, axis), x => target.localScale = With(target.localScale, axis, x), endValue, duration).SetTarget(target);

        /// <summary>
        /// Every snapping argument in this file is ignored, including those of the jump, shake and
        /// punch shortcuts; DOTween rounds the tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener<Vector3> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.To(() => target.position, x => target.position = x, endValue, duration).SetTarget(target);
        public static Tweener<float> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) => Axis(target, false, 0, endValue, duration);
        public static Tweener<float> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) => Axis(target, false, 1, endValue, duration);
        public static Tweener<float> DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false) => Axis(target, false, 2, endValue, duration);

        public static Tweener<Vector3> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration).SetTarget(target);
        public static Tweener<float> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) => Axis(target, true, 0, endValue, duration);
        public static Tweener<float> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) => Axis(target, true, 1, endValue, duration);
        public static Tweener<float> DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false) => Axis(target, true, 2, endValue, duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            new RotateTweener(() => target.rotation, x => target.rotation = x, endValue, duration, mode).SetTarget(target);
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            new RotateTweener(() => target.localRotation, x => target.localRotation = x, endValue, duration, mode).SetTarget(target);
        public static Tweener<Quaternion> DORotateQuaternion(this Transform target, Quaternion endValue, float duration) =>
            new Tweener<Quaternion>(() => target.rotation, x => target.rotation = x, endValue, duration).SetTarget(target);
        public static Tweener<Quaternion> DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration) =>
            new Tweener<Quaternion>(() => target.localRotation, x => target.localRotation = x, endValue, duration).SetTarget(target);

        public static Tweener<Vector3> DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration).SetTarget(target);
        public static Tweener<Vector3> DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static Tweener<float> DOScaleX(this Transform target, float endValue, float duration) => ScaleAxis(target, 0, endValue, duration);
        public static Tweener<float> DOScaleY(this Transform target, float endValue, float duration) => ScaleAxis(target, 1, endValue, duration);
        public static Tweener<float> DOScaleZ(this Transform target, float endValue, float duration) => ScaleAxis(target, 2, endValue, duration);

        // Jumps to endValue (world space): x/z move linearly, y rises and falls numJumps times on top of its own move.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            if (numJumps < 1) numJumps = 1;
            Vector3 start = default;
            bool started = false;
            Tweener<float> jump = DOTween.To(() => 0f, p =>
            {
                if (!started) { started = true; start = target.position; }
                float f = p * numJumps, frac = f - Mathf.Floor(f);
                float h = frac < 0.5f ? frac * 2f : (1f - frac) * 2f;
                h = h * (2f - h);
                float yMove = p * (2f - p);
                target.position = new Vector3(start.x + (endValue.x - start.x) * p,
                    start.y + (endValue.y - start.y) * yMove + jumpPower * h,
                    start.z + (endValue.z - start.z) * p);
            }, 1f, duration).SetEase(Ease.Linear).SetTarget(target);
            return DOTween.Sequence().Append(jump).SetTarget(target).SetEase(DOTween.defaultEaseType);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            target.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            PathTweener.Shake(() => target.localPosition, x => target.localPosition = x, duration, strength, vibrato, randomness, fadeOut).SetTarget(target);

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            target.DOShakeRotation(duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            PathTweener.Shake(() => target.localEulerAngles, x => target.localRotation = Quaternion.Euler(x), duration, strength, vibrato, randomness, fadeOut).SetTarget(target);

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            target.DOShakeScale(duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            PathTweener.Shake(() => target.localScale, x => target.localScale = x, duration, strength, vibrato, randomness, fadeOut).SetTarget(target);

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false) =>
            PathTweener.Punch(() => target.localPosition, x => target.localPosition = x, punch, duration, vibrato, elasticity).SetTarget(target);
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            PathTweener.Punch(() => target.localScale, x => target.localScale = x, punch, duration, vibrato, elasticity).SetTarget(target);
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            PathTweener.Punch(() => target.localEulerAngles, x => target.localRotation = Quaternion.Euler(x), punch, duration, vibrato, elasticity).SetTarget(target);

        public static Tweener<Color> DOColor(this Material target, Color endValue, float duration) =>
            DOTween.To(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);
        public static Tweener<Color> DOColor(this Material target, Color endValue, string property, float duration) =>
            DOTween.To(() => target.GetColor(property), x => target.SetColor(property, x), endValue, duration).SetTarget(target);
        public static Tweener<float> DOFade(this Material target, float endValue, float duration) =>
            DOTween.To(() => target.color.a, x => { Color c = target.color; c.a = x; target.color = c; }, endValue, duration).SetTarget(target);
        public static Tweener<float> DOFade(this Material target, float endValue, string property, float duration) =>
            DOTween.To(() => target.GetColor(property).a, x => { Color c = target.GetColor(property); c.a = x; target.SetColor(property, c); }, endValue, duration).SetTarget(target);
        public static Tweener<float> DOFloat(this Material target, float endValue, string property, float duration) =>
            DOTween.To(() => target.GetFloat(property), x => target.SetFloat(property, x), endValue, duration).SetTarget(target);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOComplete(this Component target, bool withCallbacks = false) => DOTween.Complete(target, withCallbacks);
        public static int DOComplete(this Material target, bool withCallbacks = false) => DOTween.Complete(target, withCallbacks);
    }
}
