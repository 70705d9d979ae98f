// Stand-in for Unity's player loop: object registry, messages found by name, coroutines, Invoke, Destroy and the frame order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using DG.Tweening.Core;

namespace UnityEngine
{
    internal static partial class EngineLoop
    {
        private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        private static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<(Object obj, float time)> s_TimedDestroys = new List<(Object, float)>();
        private static readonly List<Object> s_FrameDestroys = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        private static float s_FixedAccumulator;
        private static bool s_InFrame;

        private class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time, repeat;
        }

        internal static IEnumerable<GameObject> AllGameObjects() => s_GameObjects.ToArray();
        internal static void Register(GameObject go) => s_GameObjects.Add(go);

        internal static void Reset()
        {
            foreach (GameObject go in s_GameObjects.ToArray())
                if (go.transform.parent == null && !go.m_IsAsset) DestroyNow(go);
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_TimedDestroys.Clear();
            s_FrameDestroys.Clear();
            s_FixedAccumulator = 0f;
            TweenRunner.Reset();
            Physics.Reset();
        }

        #region Messages

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
                if (m != null) break;
            }
            return s_Methods[(type, name)] = m;
        }

                /// <summary>Calls a message by name; an exception is logged, as Unity does, and the loop goes on.</summary>
        internal static object Send(object b, string name, object arg, bool runCoroutine = false)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (runCoroutine && result is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e);
                return result;
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
                return null;
            }
        }

        internal static void SendToObject(GameObject go, string name, object arg)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && Object.IsAlive(mb)) Send(mb, name, arg, true);
        }

        #endregion

        #region Lifecycle

        private static void Awake(Behaviour b)
        {
            b.m_Awoken = true;
            Send(b, "Awake", null);
        }

        private static void Enable(Behaviour b)
        {
            b.m_OnEnableCalled = true;
            Send(b, "OnEnable", null);
        }

        private static void Disable(Behaviour b)
        {
            b.m_OnEnableCalled = false;
            Send(b, "OnDisable", null);
        }

        internal static void ComponentAdded(Component c)
        {
            SerializedFields.FillDefaults(c);
            if (!(c is Behaviour b)) return;
            s_Behaviours.Add(b);
            if (!c.gameObject.activeInHierarchy) return;
            Awake(b);
            if (b.m_Enabled && Object.IsAlive(b) && b.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Track(Behaviour b) => s_Behaviours.Add(b);

        internal static void Activated(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is Behaviour b) || !Object.IsAlive(b) || !go.activeInHierarchy) continue;
                if (!b.m_Awoken) Awake(b);
                if (b.m_Enabled && !b.m_OnEnableCalled && Object.IsAlive(b) && go.activeInHierarchy) Enable(b);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Activated(child.gameObject);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is Behaviour b)) continue;
                if (b.m_OnEnableCalled) Disable(b);
                if (b is MonoBehaviour mb) StopAllCoroutines(mb);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Deactivated(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || !b.gameObject.activeInHierarchy) return;
            if (b.m_Enabled && !b.m_OnEnableCalled) Enable(b);
            else if (!b.m_Enabled && b.m_OnEnableCalled) Disable(b);
        }

        #endregion

        #region Destroy

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!Object.IsAlive(obj)) return;
            // Outside Frame the object is destroyed at once; Unity always delays Destroy until
            // after the current Update loop.
            if (t > 0f) s_TimedDestroys.Add((obj, Time.time + t));
            else if (s_InFrame) s_FrameDestroys.Add(obj);
            else DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Deactivated(go);
                    foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                    foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c, false);
                    go.transform.m_Parent?.m_Children.Remove(go.transform);
                    go.m_Destroyed = true;
                    s_GameObjects.Remove(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    DestroyComponent(c, true);
                    break;
                case ScriptableObject so:
                    so.m_Destroyed = true;
                    Send(so, "OnDisable", null);
                    Send(so, "OnDestroy", null);
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        private static void DestroyComponent(Component c, bool remove)
        {
            if (c is Behaviour b)
            {
                if (b.m_OnEnableCalled) Disable(b);
                if (b.m_Awoken) Send(b, "OnDestroy", null);
                if (b is MonoBehaviour mb)
                {
                    StopAllCoroutines(mb);
                    CancelInvoke(mb, null);
                }
                s_Behaviours.Remove(b);
            }
            c.m_Destroyed = true;
            if (remove) c.gameObject.m_Components.Remove(c);
        }

        #endregion

        #region Coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                more = false;
            }
            if (!more)
            {
                co.done = true;
                s_Coroutines.Remove(co);
                return;
            }
            co.yielded = co.routine.Current;
            co.yieldFrame = Time.frameCount;
            switch (co.yielded)
            {
                case WaitForSeconds w: co.resumeAt = Time.time + w.m_Seconds; break;
                case CustomYieldInstruction _: break;
                case IEnumerator nested: co.yielded = StartCoroutine(co.owner, nested); break;
            }
        }

        private static bool Ready(Coroutine co, Type phase)
        {
            switch (co.yielded)
            {
                case WaitForSeconds _: return phase == null && Time.time >= co.resumeAt && Time.frameCount > co.yieldFrame;
                case CustomYieldInstruction c: return phase == null && !c.keepWaiting;
                case WaitForEndOfFrame _: return phase == typeof(WaitForEndOfFrame);
                case Coroutine c: return phase == null && (c.done || !s_Coroutines.Contains(c));
                case AsyncOperation op: return phase == null && op.isDone;
                default: return phase == null && Time.frameCount > co.yieldFrame;
            }
        }

        private static void RunCoroutines(Type phase)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (!co.done && s_Coroutines.Contains(co) && Ready(co, phase)) Advance(co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co)
        {
            if (co == null) return;
            co.done = true;
            s_Coroutines.Remove(co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_Coroutines.Where(c => c.owner == owner && c.routine == routine).ToArray()) StopCoroutine(owner, co);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToArray()) StopCoroutine(owner, co);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            s_Invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));

        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            s_Invokes.Any(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in s_Invokes.OrderBy(i => i.time).ToArray())
            {
                if (!s_Invokes.Contains(entry) || Time.time < entry.time) continue;
                if (!Object.IsAlive(entry.owner))
                {
                    s_Invokes.Remove(entry);
                    continue;
                }
                if (entry.repeat > 0f) entry.time += entry.repeat;
                else s_Invokes.Remove(entry);
                Send(entry.owner, entry.method, null);
            }
        }

        #endregion

        #region Frame

        /// <summary>Sends the message to the behaviours running when the phase begins; one switched on during it runs from the next.</summary>
        private static void ForEachRunning(string message)
        {
            // Behaviours run in the order they were added; Unity sorts them by script execution
            // order, which DefaultExecutionOrder sets.
            foreach (Behaviour b in s_Behaviours.Where(Running).ToArray())
                if (Running(b)) Send(b, message, null);
        }

        private static bool Running(Behaviour b) => b.m_Started && Object.IsAlive(b) && b.isActiveAndEnabled;

        /// <summary>One frame in Unity's order: fixed steps, pointer messages, Start, Update, coroutines, Invoke, tweens, LateUpdate, end of frame, Destroy.</summary>
        internal static void Frame(float dt)
        {
            s_InFrame = true;
            Time.BeginFrame(dt);

            s_FixedAccumulator += Time.deltaTime;
            while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.BeginFixedStep();
                ForEachRunning("FixedUpdate");
                TweenRunner.Update(UpdateType.Fixed, Time.fixedDeltaTime, Time.fixedDeltaTime);
                Physics.Simulate(Time.fixedDeltaTime);
                Time.EndFixedStep();
            }
            Physics.ProcessMouse();

            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Started || !Object.IsAlive(b) || !b.isActiveAndEnabled) continue;
                b.m_Started = true;
                Send(b, "Start", null, true);
            }
            ForEachRunning("Update");
            RunCoroutines(null);
            RunInvokes();
            TweenRunner.Update(UpdateType.Normal, Time.deltaTime, Time.unscaledDeltaTime);
            ForEachRunning("LateUpdate");
            TweenRunner.Update(UpdateType.Late, Time.deltaTime, Time.unscaledDeltaTime);
            UI.CanvasUpdateRegistry.PerformUpdate();
            RunCoroutines(typeof(WaitForEndOfFrame));

            foreach (var d in s_TimedDestroys.Where(d => Time.time >= d.time).ToArray())
            {
                s_TimedDestroys.Remove(d);
                s_FrameDestroys.Add(d.obj);
            }
            foreach (Object obj in s_FrameDestroys.ToArray()) DestroyNow(obj);
            s_FrameDestroys.Clear();
            Input.EndFrame();
            s_InFrame = false;
        }

        #endregion
    }
}
