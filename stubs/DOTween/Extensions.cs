// Stand-in for DOTween's tween settings and controls (TweenSettingsExtensions, TweenExtensions):
// chained settings return the tween itself; controls on a null or killed tween do nothing.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        /// <summary>A tween waits once; on a sequence the delay is an interval put before its content, as in DOTween.</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t is Sequence s) s.Prepend(delay); else if (t != null) t.delay = delay;
            return t;
        }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null) t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { if (t != null) t.loopType = loopType; return t.SetLoops(loops); }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPlay = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }

        /// <summary>Adds the tween at the end of the sequence.</summary>
        public static Sequence Append(this Sequence s, Tween t) { s.Add(s.duration, t, null); return s; }
        /// <summary>Adds the tween at the start of the tween added last.</summary>
        public static Sequence Join(this Sequence s, Tween t) { s.Add(s.LastAt, t, null); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.Add(atPosition, t, null); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.duration += interval; return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(s.duration, null, callback); return s; }
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) { s.Add(atPosition, null, callback); return s; }
    }

    public static class TweenExtensions
    {
        /// <summary>Kills the tween; with complete it first jumps to its end and fires OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.parent != null) return;
            if (complete && t.loops >= 0 && !TweenManager.Step(t, t.Full)) return;
            t.Deactivate();
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.parent == null) t.playing = false;
            return t;
        }

        /// <summary>Resumes a paused tween (OnPlay fires again once it has started).</summary>
        public static T Play<T>(this T t) where T : Tween
        {
            if (t == null || !t.active || t.parent != null || t.playing) return t;
            t.playing = true;
            if (t.started) Tween.Fire(t.onPlay);
            return t;
        }
    }
}
