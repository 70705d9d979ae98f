// Stand-in for DOTween (DG.Tweening): enums, delegates, the DOTween entry point and DOVirtual.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public enum AutoPlay { None, AutoPlaySequences, AutoPlayTweeners, All }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float defaultEaseOvershootOrAmplitude = 1.70158f;
        public static float defaultEasePeriod = 0f;
        public static bool defaultAutoKill = true;
        public static AutoPlay defaultAutoPlay = AutoPlay.All;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static UpdateType defaultUpdateType = UpdateType.Normal;
        public static bool defaultTimeScaleIndependent = false;
        public static float timeScale = 1f;

        private sealed class Initializer : IDOTweenInit
        {
            /// <summary>
            /// Both capacities are ignored and the same initializer is returned, whereas DOTween
            /// resizes its tweener and sequence pools here.
            /// </summary>
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) => this;
        }
        private static readonly Initializer s_Init = new Initializer();

        /// <summary>
        /// All three arguments are ignored, whereas DOTween applies recycling, safe mode and the
        /// log behaviour as global settings when it initialises.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) => s_Init;

        public static Tweener<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) => new Tweener<float>(getter, setter, endValue, duration);
        public static Tweener<int> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) => new Tweener<int>(getter, setter, endValue, duration);
        public static Tweener<Vector2> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) => new Tweener<Vector2>(getter, setter, endValue, duration);
        public static Tweener<Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) => new Tweener<Vector3>(getter, setter, endValue, duration);
        public static Tweener<Vector4> To(DOGetter<Vector4> getter, DOSetter<Vector4> setter, Vector4 endValue, float duration) => new Tweener<Vector4>(getter, setter, endValue, duration);
        public static Tweener<Color> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) => new Tweener<Color>(getter, setter, endValue, duration);
        public static Tweener To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration) => new RotateTweener(getter, setter, endValue, duration, RotateMode.Fast);

        public static Sequence Sequence() => new Sequence();

        public static int Kill(object targetOrId, bool complete = false) =>
            targetOrId == null ? 0 : TweenManager.Filtered(targetOrId, t => t.DoKill(complete));

        public static int Complete(object targetOrId, bool withCallbacks = false) =>
            targetOrId == null ? 0 : TweenManager.Filtered(targetOrId, t => t.DoComplete(withCallbacks));

        public static int KillAll(bool complete = false) => TweenManager.Filtered(null, t => t.DoKill(complete));
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float v = from;
            return DOTween.To(() => v, x => { v = x; onVirtualUpdate?.Invoke(x); }, to, duration);
        }

        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            DOTween.Sequence().AppendInterval(delay).OnStepComplete(callback).SetUpdate(UpdateType.Normal, ignoreTimeScale).SetAutoKill(true);
    }
}
