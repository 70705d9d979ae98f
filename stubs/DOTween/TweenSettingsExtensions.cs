// Stand-in for DOTween (DG.Tweening): the chainable settings (SetXxx/OnXxx/From) and the Sequence builders.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        private static bool Ok(Tween t) => t != null && t.active;
        private static bool Unlocked(Tween t) => Ok(t) && !t.creationLocked;

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (Unlocked(t)) t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetId<T>(this T t, object objectId) where T : Tween { if (Ok(t)) t.id = objectId; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (Ok(t)) t.target = target; return t; }
        public static T SetLink<T>(this T t, GameObject gameObject) where T : Tween { if (Ok(t)) t.link = gameObject; return t; }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (Unlocked(t)) t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (Unlocked(t)) { t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops; t.loopType = loopType; }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (Ok(t)) { t.easeType = ease; t.easeCurve = null; }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (Ok(t)) { t.easeType = ease; t.easeCurve = null; t.easeOvershoot = overshoot; }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (Ok(t)) { t.easeType = ease; t.easeCurve = null; t.easeOvershoot = amplitude; t.easePeriod = period; }
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (Ok(t)) { t.easeType = Ease.INTERNAL_Custom; t.easeCurve = animCurve; }
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween =>
            t.SetUpdate(DOTween.defaultUpdateType, isIndependentUpdate);

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            if (Ok(t)) { t.updateType = updateType; t.isIndependentUpdate = isIndependentUpdate; }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (Unlocked(t)) { t.delay = delay; t.delayComplete = delay <= 0; }
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (Unlocked(t) && !(t is Tweener tw && tw.hasStartValues)) t.isRelative = isRelative;
            return t;
        }

        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            if (Unlocked(t) && !(t is Sequence)) t.isSpeedBased = isSpeedBased;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onPause = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onKill = action; return t; }

        // Turns a TO tween into a FROM tween: the target jumps to the given (or end) value now and tweens back to its current value.
        public static T From<T>(this T t, bool isRelative = false) where T : Tweener
        {
            if (Unlocked(t)) t.DoFrom(isRelative);
            return t;
        }

        public static Tweener<T> From<T>(this Tweener<T> t, T fromValue, bool setImmediately = true, bool isRelative = false)
        {
            if (Unlocked(t)) t.SetFrom(fromValue, setImmediately, isRelative);
            return t;
        }

        /// <summary>
        /// Only Ok(s) is checked at this level, so adding to an already-started Sequence is not
        /// refused here. DOTween itself rejects Append, Prepend, Join and Insert once the Sequence
        /// is creation-locked.
        /// </summary>
        public static Sequence Append(this Sequence s, Tween t) { if (Ok(s)) s.DoInsert(s.duration, t); return s; }
        public static Sequence Prepend(this Sequence s, Tween t) { if (Ok(s)) s.DoPrepend(t); return s; }
        public static Sequence Join(this Sequence s, Tween t) { if (Ok(s)) s.DoInsert(s.lastInsert, t); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { if (Ok(s)) s.DoInsert(atPosition, t); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { if (Ok(s)) s.DoAppendInterval(interval); return s; }
        public static Sequence PrependInterval(this Sequence s, float interval) { if (Ok(s)) s.DoShift(interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { if (Ok(s)) s.DoInsertCallback(s.duration, callback); return s; }
        public static Sequence PrependCallback(this Sequence s, TweenCallback callback) { if (Ok(s)) s.DoInsertCallback(0, callback); return s; }
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) { if (Ok(s)) s.DoInsertCallback(atPosition, callback); return s; }
    }
}
