// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence with the playhead, loop and callback logic.
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public object id;
        public object target;
        public float timeScale = 1f;
        public TweenCallback onPlay, onPause, onUpdate, onStepComplete, onComplete, onKill, onStart;
        public bool active { get; internal set; } = true;
        public bool isRelative { get; internal set; }

        internal UnityEngine.Object link;
        internal Sequence sequenceParent;
        internal float sequencedPosition, sequencedEndPosition;
        internal int createdFrame, createdTick;
        internal UpdateType updateType = DOTween.defaultUpdateType;
        internal bool isIndependentUpdate = DOTween.defaultTimeScaleIndependent;
        internal bool autoKill = DOTween.defaultAutoKill;
        internal bool isPlaying, isComplete, startupDone, playedOnce, creationLocked, isSpeedBased, delayComplete = true;
        internal float delay, elapsedDelay, duration, position;
        internal int loops = 1, completedLoops;
        internal LoopType loopType = DOTween.defaultLoopType;
        internal Ease easeType = Ease.Linear;
        internal UnityEngine.AnimationCurve easeCurve;
        internal float easeOvershoot = DOTween.defaultEaseOvershootOrAmplitude, easePeriod = DOTween.defaultEasePeriod;

        internal Tween() => TweenManager.Add(this);

        internal float fullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        internal abstract bool Startup();
        internal abstract bool ApplyTween(float prevPos, int prevLoops, bool useInverse, UpdateMode mode);

        internal bool TargetDead() => target is UnityEngine.Object o && o == null;
        internal bool LinkDead() => !ReferenceEquals(link, null) && link == null;

        internal void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            // Callback errors are always caught and logged here, whereas DOTween catches them only
            // in safe mode and otherwise lets them propagate to the caller.
            try { cb(); }
            catch (System.Exception e) { UnityEngine.Debug.LogWarning("DOTween: an error inside a tween callback was caught: " + e); }
        }

        internal bool DoStartup()
        {
            if (TargetDead()) return false;
            creationLocked = true;
            // Start-up errors are always caught and turn into a kill, whereas DOTween does this
            // only in safe mode.
            try { return startupDone = Startup(); }
            catch (System.Exception e) { UnityEngine.Debug.LogWarning("DOTween: a tween failed to start and was killed: " + e); return false; }
        }

        // Moves the playhead to (toPos within loop, toLoops completed loops); true when the tween must be killed.
        internal bool DoGoto(float toPos, int toLoops, UpdateMode mode)
        {
            if (!startupDone && !DoStartup()) return true;
            if (!playedOnce && mode == UpdateMode.Update)
            {
                playedOnce = true;
                Fire(onStart); if (!active) return true;
                Fire(onPlay); if (!active) return true;
            }
            float prevPos = position; int prevLoops = completedLoops; bool wasComplete = isComplete;
            completedLoops = loops >= 0 && toLoops > loops ? loops : toLoops;
            if (completedLoops < 0) completedLoops = 0;
            position = toPos;
            if (position > duration) position = duration;
            else if (position <= 0) position = completedLoops > 0 ? duration : 0;
            isComplete = loops >= 0 && completedLoops >= loops;
            int newSteps = completedLoops - prevLoops;
            bool useInverse = loopType == LoopType.Yoyo && (position < duration ? completedLoops % 2 != 0 : completedLoops % 2 == 0);
            if (ApplyTween(prevPos, prevLoops, useInverse, mode) || !active) return true;
            if (mode == UpdateMode.Update)
            {
                Fire(onUpdate); if (!active) return true;
                for (int i = 0; i < newSteps; i++) { Fire(onStepComplete); if (!active) return true; }
            }
            if (isComplete && !wasComplete) { Fire(onComplete); if (!active) return true; }
            if (isComplete) isPlaying = false;
            return false;
        }

        // One update step of a top-level tween, after its delay.
        internal void Advance(float dt)
        {
            float toPos = position; int toLoops = completedLoops;
            if (duration <= 0) { toPos = 0; toLoops = loops < 0 ? completedLoops + 1 : loops; }
            else
            {
                bool wasEnd = position >= duration && completedLoops > 0;
                toPos += dt;
                while (toPos >= duration - 1e-5f && (loops < 0 || toLoops < loops)) { toPos -= duration; toLoops++; }
                if (toPos < 0) toPos = 0;
                if (wasEnd) toLoops--;
                if (loops >= 0 && toLoops >= loops) toPos = duration;
            }
            if (DoGoto(toPos, toLoops, UpdateMode.Update) || (isComplete && autoKill)) DoKill(false);
        }

        // Drives a tween nested in a sequence to a position on its own full timeline.
        internal void GotoNested(float to, bool reachEnd, UpdateMode mode)
        {
            if (TargetDead() || (!startupDone && !DoStartup())) return;
            int toLoops; float toPos;
            if (reachEnd) { toLoops = loops; toPos = duration; }
            else
            {
                toLoops = duration > 0 ? (int)(to / duration) : 0;
                toPos = duration > 0 ? to - toLoops * duration : 0;
                if (toLoops >= loops) { toLoops = loops; toPos = duration; }
            }
            DoGoto(toPos, toLoops, mode);
        }

        internal bool Controllable => active && sequenceParent == null;

        internal void DoKill(bool complete)
        {
            if (!active) return;
            if (complete) { DoComplete(false); if (!active) return; }
            active = false; isPlaying = false;
            Fire(onKill);
            if (this is Sequence s) foreach (object o in s.items) if (o is Tween t) t.DoKill(false);
        }

        internal void KillSilently()
        {
            active = false; isPlaying = false;
            if (this is Sequence s) foreach (object o in s.items) if (o is Tween t) t.KillSilently();
        }

        internal void DoComplete(bool withCallbacks)
        {
            if (!Controllable || loops < 0) return;
            if (!isComplete)
            {
                delayComplete = true; elapsedDelay = delay;
                if ((!startupDone && !DoStartup()) || DoGoto(duration, loops, withCallbacks ? UpdateMode.Update : UpdateMode.Goto)) { DoKill(false); return; }
                isPlaying = false;
            }
            if (autoKill) DoKill(false);
        }

        internal void DoGotoPublic(float to, bool andPlay)
        {
            if (!Controllable) return;
            if (!startupDone && !DoStartup()) { DoKill(false); return; }
            delayComplete = true; elapsedDelay = delay;
            int toLoops = duration <= 0 ? 1 : (int)(to / duration);
            float toPos = duration <= 0 ? 0 : to - toLoops * duration;
            if (loops >= 0 && toLoops >= loops) { toLoops = loops; toPos = duration; }
            bool wasPlaying = isPlaying;
            isPlaying = andPlay;
            if (DoGoto(toPos, toLoops, UpdateMode.Goto) || (isComplete && autoKill)) { DoKill(false); return; }
            if (!andPlay && wasPlaying) Fire(onPause);
        }

        internal void DoRewind(bool includeDelay)
        {
            if (!Controllable) return;
            bool wasPlaying = isPlaying;
            isPlaying = false;
            if (delay > 0)
            {
                if (includeDelay) { elapsedDelay = 0; delayComplete = false; }
                else { elapsedDelay = delay; delayComplete = true; }
            }
            if (position > 0 || completedLoops > 0 || !startupDone)
            {
                if (DoGoto(0, 0, UpdateMode.Goto)) { DoKill(false); return; }
                if (wasPlaying) Fire(onPause);
            }
        }

        internal void DoRestart(bool includeDelay, float changeDelayTo)
        {
            if (!Controllable) return;
            bool wasPaused = !isPlaying;
            if (changeDelayTo >= 0) delay = changeDelayTo;
            DoRewind(includeDelay);
            if (!active) return;
            isPlaying = true;
            if (wasPaused && playedOnce && delayComplete) Fire(onPlay);
        }

        internal void DoPlay()
        {
            if (!Controllable || isPlaying || isComplete) return;
            isPlaying = true;
            if (playedOnce && delayComplete) Fire(onPlay);
        }

        internal void DoPause()
        {
            if (!Controllable || !isPlaying) return;
            isPlaying = false;
            Fire(onPause);
        }
    }

    public abstract class Tweener : Tween
    {
        internal bool hasStartValues;

        internal Tweener()
        {
            easeType = DOTween.defaultEaseType;
            isPlaying = DOTween.defaultAutoPlay == AutoPlay.All || DOTween.defaultAutoPlay == AutoPlay.AutoPlayTweeners;
        }

        internal abstract void SetupValues();
        internal abstract float Distance();
        internal abstract void ApplyValue(float e, int loopsDone);
        internal abstract void DoFrom(bool isRelative);

        internal override bool Startup()
        {
            SetupValues();
            if (isSpeedBased) duration = duration > 0 ? Distance() / duration : 0;
            return true;
        }

        internal override bool ApplyTween(float prevPos, int prevLoops, bool useInverse, UpdateMode mode)
        {
            if (TargetDead()) return true;
            float p = useInverse ? duration - position : position;
            float e = duration <= 0 ? (useInverse ? 0f : 1f) : EaseManager.Evaluate(this, p / duration);
            int done = loopType == LoopType.Incremental ? (position >= duration && completedLoops > 0 ? completedLoops - 1 : completedLoops) : 0;
            try { ApplyValue(e, done); }
            catch (System.Exception ex) { UnityEngine.Debug.LogWarning("DOTween: a tween setter failed and the tween was killed: " + ex); return true; }
            return false;
        }
    }

    public sealed class Sequence : Tween
    {
        internal sealed class Callback { internal float pos; internal TweenCallback cb; }

        internal List<object> items = new List<object>();
        internal float lastInsert;
        internal bool startPending = true;

        internal Sequence()
        {
            isPlaying = DOTween.defaultAutoPlay == AutoPlay.All || DOTween.defaultAutoPlay == AutoPlay.AutoPlaySequences;
        }

        private static float Pos(object o) => o is Tween t ? t.sequencedPosition : ((Callback)o).pos;

        internal override bool Startup()
        {
            if (items.Count == 0 && onComplete == null && onStepComplete == null && onStart == null && onUpdate == null
                && onKill == null && onPlay == null && onPause == null) return false;
            items = items.OrderBy(Pos).ToList();
            if (isRelative) foreach (object o in items) if (o is Tween t && !t.startupDone) t.isRelative = true;
            return true;
        }

        private bool Warn(string err)
        {
            if (err != null) UnityEngine.Debug.LogWarning("DOTween: " + err);
            return err == null;
        }

        private bool CanModify() => Warn(!active ? "the Sequence is no longer active"
            : creationLocked ? "the Sequence has started and is now locked: elements can only be added before it starts" : null);

        private bool CanAdd(Tween t) => CanModify() && Warn(t == null || !t.active ? "the tween to add is null or inactive"
            : t.sequenceParent != null || t == this ? "the tween to add is already nested in a Sequence" : null);

        internal void DoInsert(float at, Tween t)
        {
            if (!CanAdd(t)) return;
            t.sequenceParent = this;
            t.creationLocked = true;
            t.autoKill = false;
            t.isSpeedBased = false;
            if (t.loops < 0) t.loops = 1;
            at += t.delay;
            lastInsert = at;
            t.delay = t.elapsedDelay = 0;
            t.delayComplete = true;
            t.sequencedPosition = at;
            t.sequencedEndPosition = at + t.duration * t.loops;
            if (t.sequencedEndPosition > duration) duration = t.sequencedEndPosition;
            items.Add(t);
        }

        internal void DoPrepend(Tween t)
        {
            if (!CanAdd(t)) return;
            if (t.loops < 0) t.loops = 1;
            DoShift(t.delay + t.duration * t.loops);
            DoInsert(0, t);
        }

        internal void DoInsertCallback(float at, TweenCallback cb)
        {
            if (!CanModify()) return;
            lastInsert = at;
            items.Add(new Callback { pos = at, cb = cb });
            if (at > duration) duration = at;
        }

        internal void DoAppendInterval(float interval)
        {
            if (!CanModify()) return;
            lastInsert = duration;
            duration += interval;
        }

        internal void DoShift(float by)
        {
            if (!CanModify()) return;
            duration += by;
            lastInsert = 0;
            foreach (object o in items)
                if (o is Tween t) { t.sequencedPosition += by; t.sequencedEndPosition += by; }
                else ((Callback)o).pos += by;
        }

        private bool IsInverse(float pos, int done) => loopType == LoopType.Yoyo && (pos < duration ? done % 2 != 0 : done % 2 == 0);

        private float Inner(float pos, bool inverse)
        {
            if (duration <= 0) return 0;
            float e = easeType == Ease.Linear && easeCurve == null ? pos : duration * EaseManager.Evaluate(this, pos / duration);
            return inverse ? duration - e : e;
        }

        internal override bool ApplyTween(float prevPos, int prevLoops, bool useInverse, UpdateMode mode)
        {
            if (TargetDead()) return true;
            if (mode != UpdateMode.Update)
            {
                if (position <= 0 && completedLoops == 0) startPending = true;
                return ApplyInner(Inner(prevPos, IsInverse(prevPos, prevLoops)), Inner(position, useInverse), mode, prevPos <= 0);
            }
            float endPos = position; int endLoops = completedLoops;
            int pass = prevLoops; float from = prevPos; bool wrap = false;
            if (from >= duration && pass > 0) { from = 0; wrap = true; }
            int lastPass = endLoops; float lastPos = endPos;
            if (lastPos >= duration && lastPass > 0) { lastPass--; lastPos = duration; }
            bool includeStart = startPending && from <= 0;
            while (pass <= lastPass)
            {
                if (wrap)
                {
                    includeStart = loopType != LoopType.Yoyo;
                    if (loopType != LoopType.Yoyo && ApplyInner(duration, 0, UpdateMode.Goto, false)) return true;
                }
                bool inv = loopType == LoopType.Yoyo && pass % 2 != 0;
                float to = pass < lastPass ? duration : lastPos;
                if (ApplyInner(Inner(from, inv), Inner(to, inv), mode, includeStart)) return true;
                startPending = false;
                if (!active) return true;
                if (position != endPos || completedLoops != endLoops) return false;
                pass++; from = 0; wrap = true;
            }
            return false;
        }

        // Plays the inner (eased) timeline between two positions, updating nested tweens and firing callbacks.
        private bool ApplyInner(float from, float to, UpdateMode mode, bool includeStart)
        {
            if (to >= from)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (!active) return true;
                    if (items[i] is Callback c)
                    {
                        if (mode == UpdateMode.Update && c.pos <= to && (c.pos > from || (includeStart && c.pos >= from))) Fire(c.cb);
                        continue;
                    }
                    Tween t = (Tween)items[i];
                    float s = t.sequencedPosition, e = t.sequencedEndPosition;
                    if (s > to || e < from || (e <= from && !includeStart)) continue;
                    float g = to - s;
                    if (g < 0) g = 0;
                    t.GotoNested(g, to >= e, mode);
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    if (!active) return true;
                    if (items[i] is Callback c)
                    {
                        if (mode == UpdateMode.Update && c.pos >= to && c.pos < from) Fire(c.cb);
                        continue;
                    }
                    Tween t = (Tween)items[i];
                    if (t.sequencedEndPosition < to || t.sequencedPosition > from || !t.startupDone) continue;
                    float g = to - t.sequencedPosition;
                    t.GotoNested(g < 0 ? 0 : g, false, mode);
                }
            }
            return !active;
        }
    }
}
