// Stand-in for DOTween (DG.Tweening): control and query methods on tweens (Kill, Complete, Play, IsActive, Duration...).
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Complete(this Tween t) => t?.DoComplete(false);
        public static void Complete(this Tween t, bool withCallbacks) => t?.DoComplete(withCallbacks);

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null && t.Controllable) t.DoKill(complete);
        }

        public static T Play<T>(this T t) where T : Tween { t?.DoPlay(); return t; }
        public static T Pause<T>(this T t) where T : Tween { t?.DoPause(); return t; }
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1) => t?.DoRestart(includeDelay, changeDelayTo);
        public static void Rewind(this Tween t, bool includeDelay = true) => t?.DoRewind(includeDelay);
        public static void Goto(this Tween t, float to, bool andPlay = false) => t?.DoGotoPublic(to, andPlay);

        public static void TogglePause(this Tween t)
        {
            if (t == null) return;
            if (t.isPlaying) t.DoPause(); else t.DoPlay();
        }

        public static bool IsActive(this Tween t) => t != null && t.active;
        public static bool IsPlaying(this Tween t) => t != null && t.active && t.isPlaying;
        public static bool IsComplete(this Tween t) => t != null && t.active && t.isComplete;
        public static float Delay(this Tween t) => t != null && t.active ? t.delay : 0;

        public static float Duration(this Tween t, bool includeLoops = true) =>
            t == null || !t.active ? 0 : includeLoops ? t.fullDuration : t.duration;

        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active) return 0;
            if (!includeLoops) return t.position;
            int done = t.position >= t.duration && t.completedLoops > 0 ? t.completedLoops - 1 : t.completedLoops;
            return done * t.duration + t.position;
        }
    }
}
