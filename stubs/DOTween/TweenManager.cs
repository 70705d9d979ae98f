// Stand-in for DOTween (DG.Tweening.Core): the list of running tweens and the per-frame update driven by the engine.
using System.Collections.Generic;

namespace DG.Tweening.Core
{
    internal static class TweenManager
    {
        private static readonly List<Tween> s_Active = new List<Tween>();
        private static int s_Frame, s_LastFrameCount, s_Tick;
        private static bool s_SawNormal, s_SawLate;

        // Frame identity: a new frame starts when Time.frameCount moves, or (if the host does not advance
        // Time) at the first update after a Late update, or at a second Normal update without a Late one.
        private static void SyncFrame()
        {
            if (UnityEngine.Time.frameCount == s_LastFrameCount) return;
            s_LastFrameCount = UnityEngine.Time.frameCount;
            NewFrame();
        }

        private static void NewFrame()
        {
            s_Frame++;
            s_SawNormal = s_SawLate = false;
        }

        internal static void Add(Tween t)
        {
            SyncFrame();
            t.createdFrame = s_Frame;
            t.createdTick = s_Tick;
            s_Active.Add(t);
        }

        private static bool Same(object a, object b) =>
            b != null && (a is UnityEngine.Object ? ReferenceEquals(a, b) : a.Equals(b));

        // Runs op on every top-level active tween whose id or target matches (all of them when targetOrId is null).
        internal static int Filtered(object targetOrId, System.Action<Tween> op)
        {
            int n = 0;
            foreach (Tween t in s_Active.ToArray())
            {
                if (!t.Controllable || (targetOrId != null && !Same(targetOrId, t.id) && !Same(targetOrId, t.target))) continue;
                op(t);
                n++;
            }
            return n;
        }

        // A frame is Fixed* then Normal then Late. Normal and Late tweens first move in the frame after the one they
        // were created in; Fixed tweens at the first fixed update call made after their creation.
        internal static void Update(UpdateType type, float deltaTime, float unscaledDeltaTime)
        {
            SyncFrame();
            s_Tick++;
            if (s_SawLate || (s_SawNormal && type != UpdateType.Late)) NewFrame();
            if (type == UpdateType.Normal) s_SawNormal = true;
            int count = s_Active.Count;
            for (int i = 0; i < count && i < s_Active.Count; i++) UpdateTween(s_Active[i], type, deltaTime, unscaledDeltaTime);
            if (type == UpdateType.Late) s_SawLate = true;
            s_Active.RemoveAll(t => !t.active || t.sequenceParent != null);
        }

        private static void UpdateTween(Tween t, UpdateType type, float deltaTime, float unscaledDeltaTime)
        {
            if (!t.Controllable || t.updateType != type) return;
            if (type == UpdateType.Fixed ? t.createdTick == s_Tick : t.createdFrame == s_Frame) return;
            if (t.LinkDead() || t.TargetDead()) { t.DoKill(false); return; }
            if (!t.isPlaying) return;
            t.creationLocked = true;
            float dt = (t.isIndependentUpdate ? unscaledDeltaTime : deltaTime) * DOTween.timeScale * t.timeScale;
            if (dt < 1e-6f && dt > -1e-6f) return;
            if (!t.delayComplete)
            {
                t.elapsedDelay += dt;
                if (t.elapsedDelay < t.delay) return;
                dt = t.elapsedDelay - t.delay;
                t.elapsedDelay = t.delay;
                t.delayComplete = true;
                if (t.playedOnce) t.Fire(t.onPlay);
                if (dt <= 0 || !t.active) return;
            }
            if (!t.startupDone && !t.DoStartup()) { t.DoKill(false); return; }
            t.Advance(dt);
        }

        internal static void Reset()
        {
            foreach (Tween t in s_Active) t.KillSilently();
            s_Active.Clear();
            s_LastFrameCount = UnityEngine.Time.frameCount;
            NewFrame();
        }
    }

    internal static class TweenRunner
    {
        public static void Update(UpdateType updateType, float deltaTime, float unscaledDeltaTime) =>
            TweenManager.Update(updateType, deltaTime, unscaledDeltaTime);

        public static void Reset() => TweenManager.Reset();
    }
}
