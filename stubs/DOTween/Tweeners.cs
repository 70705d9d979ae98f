// Stand-in for DOTween (DG.Tweening.Core): the value tweeners (generic values, rotations, shake/punch paths).
using UnityEngine;

namespace DG.Tweening.Core
{
    internal enum UpdateMode { Update, Goto }

    internal sealed class ValueOps<T>
    {
        internal System.Func<T, T, T> Add, Sub;
        internal System.Func<T, T, float, T> Eval;
        internal System.Func<T, T, float> Dist;
        internal static readonly ValueOps<T> I = (ValueOps<T>)ValueOps.Make(typeof(T));
    }

    internal static class ValueOps
    {
        private static float Len(Color c) => Mathf.Sqrt(c.r * c.r + c.g * c.g + c.b * c.b + c.a * c.a);

        private static float Angle(Quaternion a, Quaternion b)
        {
            Quaternion r = Quaternion.Inverse(a) * b;
            return 2f * Mathf.Acos(Mathf.Min(1f, Mathf.Abs(r.w))) * Mathf.Rad2Deg;
        }

        internal static object Make(System.Type t)
        {
            if (t == typeof(float)) return new ValueOps<float> { Add = (a, b) => a + b, Sub = (a, b) => a - b, Eval = (s, c, k) => s + c * k, Dist = (s, c) => Mathf.Abs(c) };
            if (t == typeof(int)) return new ValueOps<int> { Add = (a, b) => a + b, Sub = (a, b) => a - b, Eval = (s, c, k) => (int)System.Math.Round(s + c * k), Dist = (s, c) => Mathf.Abs(c) };
            if (t == typeof(Vector2)) return new ValueOps<Vector2> { Add = (a, b) => a + b, Sub = (a, b) => a - b, Eval = (s, c, k) => s + c * k, Dist = (s, c) => c.magnitude };
            if (t == typeof(Vector3)) return new ValueOps<Vector3> { Add = (a, b) => a + b, Sub = (a, b) => a - b, Eval = (s, c, k) => s + c * k, Dist = (s, c) => c.magnitude };
            if (t == typeof(Vector4)) return new ValueOps<Vector4> { Add = (a, b) => a + b, Sub = (a, b) => a - b, Eval = (s, c, k) => s + c * k, Dist = (s, c) => c.magnitude };
            if (t == typeof(Color)) return new ValueOps<Color> { Add = (a, b) => a + b, Sub = (a, b) => a - b, Eval = (s, c, k) => s + c * k, Dist = (s, c) => Len(c) };
            // Quaternions keep the end value as "change" and interpolate between start and end.
            if (t == typeof(Quaternion)) return new ValueOps<Quaternion> { Add = (a, b) => a * b, Sub = (e, s) => e, Eval = (s, e, k) => Quaternion.LerpUnclamped(s, e, k), Dist = Angle };
            // Only float, int, Vector2, Vector3, Vector4, Color and Quaternion can be tweened
            // here. DOTween itself also tweens types such as double, long, string and Rect. Any
            // other T throws the first time ValueOps<T>.I is read, and the runtime wraps that
            // exception as a type-initialization failure.
            throw new System.NotSupportedException("DOTween stand-in: no tweening support for " + t);
        }
    }

    public sealed class Tweener<T> : Tweener
    {
        internal readonly DOGetter<T> getter;
        internal readonly DOSetter<T> setter;
        internal T startValue, endValue, changeValue;
        private static ValueOps<T> Ops => ValueOps<T>.I;

        internal Tweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration;
        }

        internal override void SetupValues()
        {
            if (!hasStartValues)
            {
                startValue = getter();
                if (isRelative) endValue = Ops.Add(startValue, endValue);
            }
            changeValue = Ops.Sub(endValue, startValue);
        }

        internal override float Distance() => Ops.Dist(startValue, changeValue);
        internal override void ApplyValue(float e, int loopsDone) => setter(Ops.Eval(startValue, changeValue, e + loopsDone));
        internal override void DoFrom(bool relative) => SetFrom(endValue, true, relative);

        internal void SetFrom(T from, bool setImmediately, bool relative)
        {
            T current = getter();
            startValue = relative ? Ops.Add(current, from) : from;
            endValue = current;
            hasStartValues = true;
            isRelative = false;
            if (setImmediately) setter(startValue);
        }
    }

    internal sealed class RotateTweener : Tweener
    {
        private readonly DOGetter<Quaternion> getter;
        private readonly DOSetter<Quaternion> setter;
        private readonly RotateMode mode;
        private Vector3 endValue, startEuler, change;
        private Quaternion startRot;

        internal RotateTweener(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration, RotateMode mode)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration; this.mode = mode;
        }

        private static float Wrap(float a)
        {
            a %= 360f;
            return a > 180f ? a - 360f : a < -180f ? a + 360f : a;
        }

        internal override void SetupValues()
        {
            bool relative = isRelative && !hasStartValues;
            if (!hasStartValues) { startRot = getter(); startEuler = startRot.eulerAngles; }
            if (mode == RotateMode.Fast || mode == RotateMode.FastBeyond360)
            {
                change = (relative ? startEuler + endValue : endValue) - startEuler;
                if (mode == RotateMode.Fast && !relative) change = new Vector3(Wrap(change.x), Wrap(change.y), Wrap(change.z));
            }
            else change = endValue;
        }

        internal override float Distance() => change.magnitude;

        internal override void ApplyValue(float e, int loopsDone)
        {
            Vector3 v = change * (e + loopsDone);
            switch (mode)
            {
                case RotateMode.LocalAxisAdd: setter(startRot * Quaternion.Euler(v)); break;
                case RotateMode.WorldAxisAdd: setter(Quaternion.Euler(v) * startRot); break;
                default: setter(Quaternion.Euler(startEuler + v)); break;
            }
        }

        internal override void DoFrom(bool relative)
        {
            Vector3 current = getter().eulerAngles;
            startEuler = relative ? current + endValue : endValue;
            startRot = Quaternion.Euler(startEuler);
            endValue = mode == RotateMode.Fast || mode == RotateMode.FastBeyond360 ? current : -endValue;
            hasStartValues = true;
            isRelative = false;
            setter(startRot);
        }
    }

    // Shakes and punches: a path of offsets from the start value, each segment eased on its own.
    internal sealed class PathTweener : Tweener
    {
        private readonly DOGetter<Vector3> getter;
        private readonly DOSetter<Vector3> setter;
        private readonly Vector3[] offsets;
        private readonly float[] weights;
        private Vector3 start;

        private PathTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3[] offsets, float[] weights, float duration)
        {
            this.getter = getter; this.setter = setter; this.offsets = offsets; this.weights = weights; this.duration = duration;
        }

        private static float[] Weights(int n, bool growing)
        {
            var w = new float[n];
            float sum = 0;
            for (int i = 0; i < n; i++) sum += w[i] = growing ? (i + 1f) / n : 1f / n;
            for (int i = 0; i < n; i++) w[i] /= sum;
            return w;
        }

        internal static PathTweener Shake(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            int n = Mathf.Max(2, (int)(vibrato * duration));
            var offs = new Vector3[n];
            Vector3 dir = Random.insideUnitSphere.normalized;
            if (dir == Vector3.zero) dir = Vector3.up;
            for (int i = 0; i < n - 1; i++)
            {
                if (i > 0)
                {
                    Vector3 axis = Vector3.Cross(dir, Random.insideUnitSphere);
                    dir = axis.sqrMagnitude > 1e-8f ? Quaternion.AngleAxis(Random.Range(-randomness, randomness), axis.normalized) * -dir : -dir;
                }
                float fade = fadeOut ? (n - 1f - i) / (n - 1f) : 1f;
                offs[i] = Vector3.Scale(dir, strength) * fade;
            }
            return new PathTweener(getter, setter, offs, Weights(n, fadeOut), duration);
        }

        internal static PathTweener Punch(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            int n = Mathf.Max(2, (int)(vibrato * duration));
            float mag = punch.magnitude, decay = mag / n;
            var offs = new Vector3[n];
            for (int i = 0; i < n - 1; i++)
            {
                offs[i] = i == 0 ? punch : i % 2 != 0 ? -Vector3.ClampMagnitude(punch, mag * elasticity) : Vector3.ClampMagnitude(punch, mag);
                mag -= decay;
            }
            return new PathTweener(getter, setter, offs, Weights(n, true), duration);
        }

        internal override void SetupValues() { if (!hasStartValues) start = getter(); }
        internal override float Distance() => 0f;
        internal override void DoFrom(bool relative) { }
        internal override void ApplyValue(float e, int loopsDone) { }

        internal override bool ApplyTween(float prevPos, int prevLoops, bool useInverse, UpdateMode mode)
        {
            if (TargetDead()) return true;
            float x = duration <= 0 ? 1f : (useInverse ? duration - position : position) / duration, acc = 0;
            Vector3 prev = Vector3.zero, v = offsets[offsets.Length - 1];
            for (int i = 0; i < offsets.Length; i++)
            {
                if (x <= acc + weights[i])
                {
                    float e = EaseManager.Evaluate(this, weights[i] > 0 ? (x - acc) / weights[i] : 1f);
                    v = prev + (offsets[i] - prev) * e;
                    break;
                }
                acc += weights[i];
                prev = offsets[i];
            }
            try { setter(start + v); }
            catch (System.Exception ex) { Debug.LogWarning("DOTween: a tween setter failed and the tween was killed: " + ex); return true; }
            return false;
        }
    }
}
