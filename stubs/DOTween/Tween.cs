// Stand-in for DOTween (DG.Tweening): the tween types and the small engine that runs them.
// Tweens advance once a frame on EngineLoop.OnUpdate by Time.deltaTime, start on the frame after
// they are made (start values are read then, after any delay), and end on their exact end value.
// Like DOTween's safe mode, a tween whose target was destroyed (or whose setter throws) is killed
// quietly; an exception inside a callback is reported and the tween goes on.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>The easing curves the game names (DOTween's default for tweeners is OutQuad).</summary>
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, OutCubic, InBack, OutBack }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum PathType { CatmullRom }
    public enum PathMode { TopDown2D }

    /// <summary>A Tweener or a Sequence.</summary>
    public abstract class Tween
    {
        internal float delay, duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal object target;
        internal Sequence parent;
        internal TweenCallback onPlay, onUpdate, onComplete;
        internal bool active = true, playing = true, started, complete;
        /// <summary>Seconds since the tween began, delay included.</summary>
        internal float elapsed;

        internal Tween() { TweenManager.Add(this); }

        /// <summary>Delay plus every loop (infinite with loops -1).</summary>
        internal float Full { get { return delay + (loops < 0 ? float.PositiveInfinity : duration * loops); } }

        /// <summary>
        /// Moves the tween to the given time (delay included; -1 when a sequence goes back to before
        /// it), rendering it and firing its callbacks.
        /// </summary>
        internal void Goto(float to)
        {
            if (to > Full - 1e-4f) to = Full; // frame times add up in floats: a hair short counts as the end
            elapsed = to;
            if (to < delay && !started) return;
            if (!started)
            {
                started = true;
                Startup();
                Fire(onPlay);
            }
            Render(to - delay);
            Fire(onUpdate);
            if (to < Full) complete = false;
            else if (!complete)
            {
                complete = true;
                Fire(onComplete);
            }
        }

        /// <summary>Reads the start values (tweeners) when the tween first starts.</summary>
        internal virtual void Startup() { }

        /// <summary>Shows the tween at t seconds after its delay (its start when t is below 0).</summary>
        internal abstract void Render(float t);

        /// <summary>The position inside the current loop (0..duration), Yoyo loops running back.</summary>
        internal float Playhead(float t, out int loop)
        {
            if (duration <= 0) { loop = 0; return 0; }
            bool atEnd = loops >= 0 && t >= duration * loops;
            loop = atEnd ? loops - 1 : (int)(t / duration);
            float p = atEnd ? duration : Math.Min(duration, t - loop * duration);
            return loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - p : p;
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { EngineLoop.Report(e); }
        }

        /// <summary>Kills the tween (and what a sequence holds); nothing is fired.</summary>
        internal virtual void Deactivate() { active = false; }
    }

    /// <summary>A tween of one value from its start (read when it starts) to an end value.</summary>
    public class Tweener : Tween
    {
        private readonly Action startup;
        private readonly Action<float> apply;

        /// <summary>startup reads the start value; apply shows the eased progress (exactly 1 at the end).</summary>
        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal override void Startup() { CheckTarget(); startup?.Invoke(); }

        internal override void Render(float t)
        {
            CheckTarget();
            float k = t < 0 ? 0f : duration <= 0 ? 1f : Playhead(t, out _) / duration;
            apply(k >= 1f ? 1f : k <= 0f ? 0f : Eval(ease, k));
        }

        private void CheckTarget()
        {
            if (target is UnityEngine.Object o && !o) throw new TargetDestroyedException();
        }

        private static float Eval(Ease ease, float k)
        {
            const float s = 1.70158f;
            float m = 1f - k;
            switch (ease)
            {
                case Ease.InQuad: return k * k;
                case Ease.OutQuad: return 1f - m * m;
                case Ease.InOutQuad: return k < 0.5f ? 2f * k * k : 1f - 2f * m * m;
                case Ease.OutCubic: return 1f - m * m * m;
                case Ease.InBack: return k * k * ((s + 1f) * k - s);
                case Ease.OutBack: return 1f - m * m * ((s + 1f) * m - s);
                default: return k;
            }
        }
    }

    internal sealed class TargetDestroyedException : Exception { }

    /// <summary>A timeline of tweens and callbacks; the tweens in it are driven by it alone.</summary>
    public sealed class Sequence : Tween
    {
        private sealed class Entry { public float at; public Tween tween; public TweenCallback callback; }

        private readonly List<Entry> entries = new List<Entry>();
        private float lastAt, head = -1f;
        private int loop;

        internal Sequence() { ease = Ease.Linear; }

        internal void Add(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                if (!tween.active || tween.parent != null) return;
                tween.parent = this;
                if (tween.loops < 0) tween.loops = 1;
                lastAt = at;
            }
            entries.Insert(entries.FindLastIndex(x => x.at <= at) + 1, new Entry { at = at, tween = tween, callback = callback });
            duration = Math.Max(duration, at + (tween != null ? tween.Full : 0f));
        }

        /// <summary>Pushes the whole timeline later by the interval.</summary>
        internal void Prepend(float interval)
        {
            foreach (var e in entries) e.at += interval;
            lastAt += interval;
            duration += interval;
        }

        /// <summary>Where the tween added last starts (Join puts the next one there).</summary>
        internal float LastAt { get { return lastAt; } }

        internal override void Render(float t)
        {
            float u = Playhead(Math.Max(0, t), out int target);
            if (target < loop) { Move(0, true); head = -1f; loop = 0; }
            while (loop < target)
            {
                Move(loopType == LoopType.Yoyo && loop % 2 == 1 ? 0 : duration, false);
                loop++;
                if (loopType == LoopType.Restart) { Move(0, true); head = -1f; }
            }
            Move(u, false);
        }

        /// <summary>Moves the timeline to u: forward in order of start, backward in reverse.</summary>
        private void Move(float u, bool silent)
        {
            bool forward = u >= head;
            for (int n = 0; n < entries.Count; n++)
            {
                var e = entries[forward ? n : entries.Count - 1 - n];
                if (e.tween != null)
                {
                    // -1 stands for "before its start", so a tween waiting there is not shown again each frame
                    float to = u - e.at < e.tween.delay ? -1f : Math.Min(u - e.at, e.tween.Full);
                    if (e.tween.active && (e.tween.started ? to != e.tween.elapsed : to >= 0)) e.tween.Goto(to);
                }
                else if (!silent && (forward ? head < e.at && e.at <= u : u <= e.at && e.at < head)) Fire(e.callback);
            }
            head = u;
        }

        internal override void Deactivate()
        {
            base.Deactivate();
            foreach (var e in entries) e.tween?.Deactivate();
        }
    }

    /// <summary>Runs the live tweens once a frame; EngineLoop.Reset kills them all.</summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            EngineLoop.OnUpdate += Update;
            EngineLoop.OnReset += () => { foreach (var t in tweens) t.Deactivate(); tweens.Clear(); };
        }

        internal static void Add(Tween t) { tweens.Add(t); }

        /// <summary>The live tweens that are not inside a sequence.</summary>
        internal static IEnumerable<Tween> Roots() { return tweens.FindAll(t => t.active && t.parent == null); }

        private static void Update()
        {
            foreach (var t in tweens.ToArray())
                if (t.active && t.playing && t.parent == null)
                {
                    if (!Step(t, t.elapsed + Time.deltaTime)) continue;
                    if (t.complete && t.active) t.Deactivate();
                }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }

        /// <summary>Moves a root tween; a destroyed target or a failing setter kills it quietly.</summary>
        internal static bool Step(Tween t, float to)
        {
            try { t.Goto(to); return true; }
            catch (Exception e)
            {
                if (!(e is TargetDestroyedException)) Debug.LogWarning("DOTween safe mode: a tween was killed after " + e.Message);
                t.Deactivate();
                return false;
            }
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return To(null, getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return To(null, getter, setter, endValue, duration, (a, b, k) => (int)Math.Round(a + (b - a) * (double)k));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return To(null, getter, setter, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Sequence Sequence() { return new Sequence(); }

        /// <summary>A tween from getter's value (read at start) to endValue; the end is set exactly.</summary>
        internal static Tweener To<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T start = default(T);
            return new Tweener(target, duration, () => start = getter(), k => setter(k == 1f ? endValue : lerp(start, endValue, k)));
        }
    }
}
