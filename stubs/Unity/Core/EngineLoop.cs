// Stand-in for the Unity engine: not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Host-facing frame loop. RunFrame: time, Starts, Updates, coroutines, LateUpdates, Invokes,
    /// WaitForEndOfFrame, pending Destroys, then a pending scene load.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invocations = new List<Invocation>();
        private static readonly List<Component> scripted = new List<Component>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<(Object obj, float due)> timedDestroy = new List<(Object, float)>();

        /// <summary>Raised by Reset after everything is destroyed, for other stand-in parts with static state.</summary>
        internal static event Action resetting;

        internal sealed class Invocation
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal readonly float repeat;
            internal float due;

            internal Invocation(MonoBehaviour owner, string method, float due, float repeat)
            {
                this.owner = owner;
                this.method = method;
                this.due = due;
                this.repeat = repeat;
            }
        }

        public static void RunFrame(float deltaTime)
        {
            SceneManager.ApplyPending();
            Time.Advance(deltaTime);
            for (bool any = true; any;)
            {
                any = false;
                foreach (var c in scripted.ToArray())
                {
                    if (c.started || !Runs(c)) continue;
                    c.started = any = true;
                    Send(c, Messages.Of(c.GetType()).Start);
                }
            }
            foreach (var c in scripted.ToArray())
            {
                var update = Messages.Of(c.GetType()).Update;
                if (update != null && c.started && Runs(c)) Send(c, update);
            }
            StepCoroutines(false);
            foreach (var c in scripted.ToArray())
            {
                var lateUpdate = Messages.Of(c.GetType()).LateUpdate;
                if (lateUpdate != null && c.started && Runs(c)) Send(c, lateUpdate);
            }
            foreach (var i in invocations.ToArray())
            {
                if (Time.time < i.due && !i.owner.destroyed) continue;
                if (i.repeat > 0f && !i.owner.destroyed) i.due += i.repeat;
                else invocations.Remove(i);
                if (i.owner.destroyed) continue;
                Send(i.owner, Messages.Find(i.owner.GetType(), i.method));
            }
            StepCoroutines(true);
            var due = timedDestroy.Where(d => Time.time >= d.due).ToList();
            timedDestroy.RemoveAll(d => Time.time >= d.due);
            foreach (var d in due) ScheduleDestroy(d.obj, 0f);
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            objects.RemoveAll(g => g.destroyed);
            scripted.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(c => c.done);
            SceneManager.ApplyPending();
        }

        /// <summary>Destroys everything and clears the engine's static state (scenes stay registered).</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToArray())
            {
                if (g.transform.parentRef is null) DestroyNow(g);
            }
            objects.Clear();
            scripted.Clear();
            coroutines.Clear();
            invocations.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            Time.Reset();
            SceneManager.Reset();
            Input.Reset();
            Application.Reset();
            Screen.Reset();
            QualitySettings.Reset();
            resetting?.Invoke();
        }

        private static bool Runs(Component c) => !c.destroyed && c.IsEnabled && c.go.activeInHierarchy;

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                bool due = endOfFrame ? c.wait is WaitForEndOfFrame : c.yieldFrame < Time.frameCount && c.Ready;
                if (c.done || !due) continue;
                c.wait = null;
                c.Step();
            }
        }

        /// <summary>Calls a message method; exceptions are logged as Unity does and the loop goes on.</summary>
        internal static void Send(Object target, MethodInfo method)
        {
            if (method == null) return;
            try
            {
                // Here any message that returns IEnumerator is started as a coroutine, Update
                // included; Unity runs only some messages, such as Start, this way and reports an
                // error for an Update coroutine.
                if (method.Invoke(target, null) is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Awaken(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            var m = Messages.Of(c.GetType());
            if (m.Start != null || m.Update != null || m.LateUpdate != null) scripted.Add(c);
            Send(c, m.Awake);
        }

        internal static void Enable(Component c)
        {
            if (c.destroyed || !c.awoken || c.enabledSent || !c.IsEnabled || !c.go.activeInHierarchy) return;
            c.enabledSent = true;
            Send(c, Messages.Of(c.GetType()).OnEnable);
        }

        internal static void Disable(Component c)
        {
            if (!c.enabledSent) return;
            c.enabledSent = false;
            Send(c, Messages.Of(c.GetType()).OnDisable);
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now && !wasActive) Activate(go);
            else if (wasActive && !now) Deactivate(go);
        }

        /// <summary>Awake (first time) then OnEnable per component, parents before children.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c.destroyed) continue;
                Awaken(c);
                Enable(c);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.go.activeFlag && go.activeInHierarchy) Activate(child.go);
            }
        }

        /// <summary>OnDisable, and the coroutines of the subtree stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                Disable(c);
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.go.activeFlag) Deactivate(child.go);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            if (t > 0f) timedDestroy.Add((obj, Time.time + t));
            else if (!pendingDestroy.Any(o => ReferenceEquals(o, obj))) pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    Deactivate(go);
                    SendDestroy(go);
                    go.transform.parentRef?.children.Remove(go.transform);
                    MarkDestroyed(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    Disable(c);
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                    if (c.awoken) Send(c, Messages.Of(c.GetType()).OnDestroy);
                    c.go.components.Remove(c);
                    c.destroyed = true;
                    break;
                case ScriptableObject so:
                    Send(so, Messages.Of(so.GetType()).OnDisable);
                    Send(so, Messages.Of(so.GetType()).OnDestroy);
                    so.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        private static void SendDestroy(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c.awoken && !c.destroyed) Send(c, Messages.Of(c.GetType()).OnDestroy);
            }
            foreach (var child in go.transform.children.ToArray()) SendDestroy(child.go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) MarkDestroyed(child.go);
        }
    }

    /// <summary>The message methods a script type declares (any access, found up to the engine's base classes).</summary>
    internal sealed class Messages
    {
        private static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        internal MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy;

        internal static Messages Of(Type type)
        {
            if (!cache.TryGetValue(type, out var m))
            {
                cache[type] = m = new Messages
                {
                    Awake = Find(type, "Awake"), OnEnable = Find(type, "OnEnable"), Start = Find(type, "Start"),
                    Update = Find(type, "Update"), LateUpdate = Find(type, "LateUpdate"),
                    OnDisable = Find(type, "OnDisable"), OnDestroy = Find(type, "OnDestroy"),
                };
            }
            return m;
        }

        internal static MethodInfo Find(Type type, string name)
        {
            for (var t = type; t != null && !Reflect.EngineBases.Contains(t); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }
    }

    /// <summary>Game time; host frames advance it.</summary>
    public static class Time
    {
        private static double scaled, unscaled, levelLoad;

        public static float time => (float)scaled;
        public static float deltaTime { get; private set; }
        public static float unscaledTime => (float)unscaled;
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This moves only when RunFrame advances time, so it stays the same within a frame;
        /// Unity's realtimeSinceStartup reads the real clock and changes between calls in the same
        /// frame.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaled;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float timeSinceLevelLoad => (float)(scaled - levelLoad);
        public static double timeSinceLevelLoadAsDouble => scaled - levelLoad;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaled += dt;
            // The scaled step is not clamped here, while Unity caps deltaTime at
            // Time.maximumDeltaTime, so one long host frame advances game time in full.
            deltaTime = dt * timeScale;
            scaled += deltaTime;
        }

        internal static void LevelLoaded() => levelLoad = scaled;

        internal static void Reset()
        {
            scaled = unscaled = levelLoad = 0;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public class YieldInstruction { }

    /// <summary>A running routine: a stack of nested enumerators and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready => wait switch
        {
            WaitForSeconds _ => Time.time >= resumeAt,
            Coroutine other => other.done,
            WaitForEndOfFrame _ => false,
            _ => true,
        };

        /// <summary>Runs to the next real wait; yielded enumerators (and CustomYieldInstructions) run nested.</summary>
        internal void Step()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (y is Coroutine other && other.done) continue;
                wait = y;
                yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Keeps its coroutine waiting while keepWaiting is true, checked once a frame.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    /// <summary>Waits in unscaled time; one instance can be yielded again after it finished.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float waitTime;
        private float until = -1f;

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
                bool waiting = Time.realtimeSinceStartup < until;
                if (!waiting) until = -1f;
                return waiting;
            }
        }
    }
}
