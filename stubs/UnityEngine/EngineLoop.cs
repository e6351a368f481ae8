// Stand-in for Unity's player loop: runs frames of fixed length (messages in Unity's order,
// coroutines, Invoke, end-of-frame destruction, scene loads). EngineLoop is this stand-in's own
// entry, used by the start (app/) and the tests to drive frames and clicks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Length of one frame in unscaled seconds.</summary>
        public const float FrameTime = 1f / 30f;
        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingScene;
        internal static string activeScene = "App";
        /// <summary>Called once a frame after Update (the tween engine hangs on it).</summary>
        public static event Action OnUpdate;
        /// <summary>Called by Reset (the tween engine kills its tweens on it).</summary>
        public static event Action OnReset;
        /// <summary>Exceptions thrown by game code inside messages or coroutines (Unity logs and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; internal set; }

        private class Invocation { public MonoBehaviour target; public string method; public float at, rate; }

        internal static void AddRoot(GameObject go) { go.sceneName = activeScene; roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
        internal static IEnumerable<GameObject> Roots(string scene) { return roots.Where(r => r.sceneName == scene && !r.persistent).ToArray(); }

        internal static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<GameObject>(roots.ToArray().Reverse());
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                if (go.destroyed) continue;
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--) stack.Push(go.transform.children[i].gameObject);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
            return methods[(type, name)] = m;
        }

        /// <summary>Sends a message like Unity: a missing method is skipped, an exception is logged.</summary>
        internal static object Call(object target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args.Length > 0 ? args : new object[] { null }); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (c is MonoBehaviour) Call(c, "Awake");
            if (c is Behaviour b && b.enabledField && !c.destroyed && c.gameObject.activeInHierarchy) SetEnabledState(b, true);
        }

        internal static void SetEnabledState(Behaviour b, bool on)
        {
            if (b.enabledState == on) return;
            b.enabledState = on;
            if (b is MonoBehaviour) Call(b, on ? "OnEnable" : "OnDisable");
        }

        internal static void ActivityChanged(GameObject go, bool nowActive)
        {
            var all = new List<GameObject>();
            Gather(go, all);
            foreach (var g in all)
            {
                if (nowActive != g.activeInHierarchy) continue;
                foreach (var c in g.components.ToArray())
                {
                    if (nowActive)
                    {
                        if (!c.awoken) Wake(c);
                        else if (c is Behaviour b && b.enabledField) SetEnabledState(b, true);
                    }
                    else
                    {
                        if (c is Behaviour b) SetEnabledState(b, false);
                        if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                    }
                }
            }
        }

        private static void Gather(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var child in go.transform.children.ToArray()) Gather(child.gameObject, all);
        }

        internal static void ScheduleDestroy(Object obj, float t) { destroyQueue.Add((obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            // Anything that is neither a GameObject nor a non-Transform component lands in the
            // last branch, and a Transform there is only flagged destroyed and left on its object;
            // Unity refuses to destroy a Transform and logs an error.
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyComponent(c);
                var p = go.transform.parent;
                if (p != null) p.children.Remove(go.transform);
                else roots.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c is Behaviour b) SetEnabledState(b, false);
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                CancelInvoke(mb, null);
                if (c.awoken) Call(c, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            invokes.Add(new Invocation { target = mb, method = method, at = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method) { invokes.RemoveAll(i => i.target == (object)mb && (method == null || i.method == method)); }
        internal static bool IsInvoking(MonoBehaviour mb, string method) { return invokes.Any(i => i.target == (object)mb && (method == null || i.method == method)); }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().ToList();
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            if (pendingScene != null) SceneManager.Switch();
            Time.Advance(FrameTime);
            foreach (var mb in Behaviours())
                if (!mb.started && mb.enabledState && !mb.destroyed)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
                }
            while (Time.StepFixed())
                foreach (var mb in Behaviours()) if (mb.started && mb.enabledState && !mb.destroyed) Call(mb, "FixedUpdate");
            Time.EndFixed();
            foreach (var mb in Behaviours()) if (mb.started && mb.enabledState && !mb.destroyed) Call(mb, "Update");
            StepCoroutines(false);
            foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
            {
                if (inv.rate >= 0) inv.at += Math.Max(inv.rate, FrameTime);
                else invokes.Remove(inv);
                if (inv.target) Call(inv.target, inv.method);
            }
            OnUpdate?.Invoke();
            foreach (var mb in Behaviours()) if (mb.started && mb.enabledState && !mb.destroyed) Call(mb, "LateUpdate");
            StepCoroutines(true);
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (var mb in AllObjects().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().ToList())
                foreach (var co in mb.coroutines.ToArray())
                    if (co.WaitsForEndOfFrame == endOfFrame && (endOfFrame || co.lastFrame != Time.frameCount)) co.Step();
        }

        /// <summary>Runs frames until the given (unscaled) seconds have passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Runs frames until the condition holds or the seconds run out; tells which.</summary>
        public static bool RunUntil(Func<bool> done, float seconds)
        {
            for (float t = 0; t < seconds && !done(); t += FrameTime) Frame();
            return done();
        }

        /// <summary>
        /// Clicks the active object at the path as a player's tap would: an interactable Button's
        /// onClick, else the object's pointer handlers and mouse messages. False when nothing took it.
        /// </summary>
        public static bool Click(string path)
        {
            var go = GameObject.Find(path);
            return go != null && Click(go);
        }

        public static bool Click(GameObject go)
        {
            if (!go.activeInHierarchy) return false;
            var button = go.GetComponent<UI.Button>();
            if (button != null) return button.Press();
            var data = new PointerEventData(EventSystem.current) { position = go.transform.position, pointerPress = go, pointerCurrentRaycast = new RaycastResult { gameObject = go } };
            bool taken = false;
            foreach (var h in go.GetComponents<IPointerDownHandler>()) { h.OnPointerDown(data); taken = true; }
            foreach (var h in go.GetComponents<IPointerUpHandler>()) { h.OnPointerUp(data); taken = true; }
            foreach (var h in go.GetComponents<IPointerClickHandler>()) { h.OnPointerClick(data); taken = true; }
            foreach (var mb in go.GetComponents<MonoBehaviour>())
                foreach (var m in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" })
                    if (FindMethod(mb.GetType(), m) != null) { Call(mb, m); taken = true; }
            return taken;
        }

        /// <summary>A finger on the screen point for one frame, lifted on the next (what touch input reads).</summary>
        public static void Tap(Vector2 screenPoint)
        {
            Input.touches = new[] { new Touch { position = screenPoint, phase = TouchPhase.Began } };
            Frame();
            Input.touches = new[] { new Touch { position = screenPoint, phase = TouchPhase.Ended } };
            Frame();
            Input.touches = new Touch[0];
        }

        /// <summary>Sends OnApplicationPause to every active behaviour, as the device does.</summary>
        public static void Pause(bool paused) { foreach (var mb in Behaviours()) Call(mb, "OnApplicationPause", paused); }

        /// <summary>Sends OnApplicationQuit to every active behaviour.</summary>
        public static void Quit() { foreach (var mb in Behaviours()) Call(mb, "OnApplicationQuit"); }

        /// <summary>Destroys every object, timer and pending load, and starts again at time 0 in the given scene.</summary>
        public static void Reset(string scene = "App")
        {
            foreach (var r in roots.ToArray()) DestroyNow(r);
            roots.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            Exceptions.Clear();
            pendingScene = null;
            activeScene = scene;
            QuitRequested = false;
            Time.Reset();
            OnReset?.Invoke();
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitFor;
        internal string methodName;
        internal IEnumerator Root { get; }
        public bool IsDone { get; private set; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            Root = routine;
            stack.Push(routine);
        }

        internal bool WaitsForEndOfFrame { get { return waitFor is WaitForEndOfFrame; } }

        internal void Stop()
        {
            IsDone = true;
            owner.coroutines.Remove(this);
        }

        private bool Waiting()
        {
            switch (waitFor)
            {
                case null: return false;
                case WaitForSeconds w: return Time.time < w.until;
                case WaitForSecondsRealtime w: return Time.unscaledTime < w.until;
                case Coroutine c: return !c.IsDone;
                case AsyncOperation op: return !op.isDone;
                case CustomYieldInstruction c: return c.keepWaiting;
                default: return false;
            }
        }

        internal int lastFrame = -1;

        internal void Step()
        {
            lastFrame = Time.frameCount;
            if (IsDone || Waiting()) return;
            waitFor = null;
            while (stack.Count > 0 && !IsDone)
            {
                var e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { EngineLoop.Report(ex); Stop(); return; }
                if (IsDone) return;
                if (!more) { stack.Pop(); continue; }
                var y = e.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
                if (y is WaitForSeconds ws) ws.until = Time.time + ws.seconds;
                if (y is WaitForSecondsRealtime wr) wr.until = Time.unscaledTime + wr.seconds;
                waitFor = y ?? new object();
                if (y is Coroutine || y is AsyncOperation || y is CustomYieldInstruction)
                {
                    if (Waiting()) return;
                    waitFor = null;
                    continue;
                }
                return;
            }
            Stop();
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Unity derives this class from CustomYieldInstruction; here it is a plain YieldInstruction
    /// with no keepWaiting, and Coroutine.Waiting checks its deadline through its own case.
    /// </summary>
    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    /// <summary>An operation that finishes on a later frame; isDone is set by whoever runs it.</summary>
    public class AsyncOperation : YieldInstruction
    {
        private bool done;
        public bool isDone { get { return done; } }
        /// <summary>
        /// Only 0 or 1 in this stub; Unity reports progress in between, and a scene load held back
        /// by allowSceneActivation stops at 0.9.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;

        internal void Finish()
        {
            done = true;
            completed?.Invoke(this);
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// The current frame's unscaled time in this stub; Unity gives the unscaled time at which
        /// the latest fixed step began.
        /// </summary>
        public static float fixedUnscaledTime { get { return unscaledTime; } }
        /// <summary>
        /// Frame time, not wall-clock time: this clock moves only when Frame runs, while Unity's
        /// realtimeSinceStartup keeps counting real seconds.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float fixedDeltaTime = 0.02f;
        public static float fixedTime { get; private set; }
        private static float frameDeltaTime;

        /// <summary>Moves fixedTime one fixed step if it is due (Time.time has passed it); deltaTime is the step meanwhile.</summary>
        internal static bool StepFixed()
        {
            // Unlike Unity, nothing caps the steps through maximumDeltaTime. With timeScale 10 one
            // frame adds about 0.333 s to time, so about 16 fixed steps of 0.02 run in that frame.
            if (fixedTime + fixedDeltaTime > time + 1e-5f) return false;
            deltaTime = fixedDeltaTime;
            fixedTime += fixedDeltaTime;
            return true;
        }

        internal static void EndFixed() { deltaTime = frameDeltaTime; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // The clock is frameCount times the fixed frame length rather than real elapsed time
            // as in Unity, so frame 30 at 1/30 s reads 1.0 however long the frame took.
            unscaledTime = (float)(frameCount * (double)dt);
            deltaTime = frameDeltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
