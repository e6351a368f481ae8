// Stand-in for DOTween's shortcut extensions (ShortcutExtensions and the UI and Sprite modules):
// each is a tween over the component's own value, with the component as its target.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) { return V3(t, () => t.position, v => t.position = v, endValue, duration, false); }
        public static Tweener DOMoveY(this Transform t, float endValue, float duration) { return F(t, () => t.position.y, y => t.position = With(t.position, 1, y), endValue, duration); }
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) { return V3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, snapping); }
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) { return F(t, () => t.localPosition.x, x => t.localPosition = With(t.localPosition, 0, x), endValue, duration); }
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) { return F(t, () => t.localPosition.y, y => t.localPosition = With(t.localPosition, 1, y), endValue, duration); }
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) { return V3(t, () => t.localScale, v => t.localScale = v, endValue, duration, false); }
        public static Tweener DOScale(this Transform t, float endValue, float duration) { return t.DOScale(Vector3.one * endValue, duration); }
        public static Tweener DOScaleX(this Transform t, float endValue, float duration) { return F(t, () => t.localScale.x, x => t.localScale = With(t.localScale, 0, x), endValue, duration); }
        public static Tweener DOScaleY(this Transform t, float endValue, float duration) { return F(t, () => t.localScale.y, y => t.localScale = With(t.localScale, 1, y), endValue, duration); }
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return Euler(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration, mode); }
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return Euler(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration, mode); }

        /// <summary>Adds byValue to the position over time, so several such moves add up.</summary>
        public static Tweener DOBlendableMoveBy(this Transform t, Vector3 byValue, float duration, bool snapping = false) { return By(t, byValue, duration, snapping, d => t.position += d); }
        public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 byValue, float duration, bool snapping = false) { return By(t, byValue, duration, snapping, d => t.localPosition += d); }

        /// <summary>Moves the position from where it is through the waypoints, on straight segments at even speed.</summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType, PathMode pathMode)
        {
            var points = new Vector3[path.Length + 1];
            var lengths = new float[path.Length + 1];
            Action startup = () =>
            {
                points[0] = t.position;
                path.CopyTo(points, 1);
                for (int i = 1; i < points.Length; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            };
            return new Tweener(t, duration, startup, k =>
            {
                float d = k * lengths[lengths.Length - 1];
                int i = 1;
                while (i < points.Length - 1 && lengths[i] < d) i++;
                float seg = lengths[i] - lengths[i - 1];
                t.position = k == 1f ? points[points.Length - 1] : Vector3.LerpUnclamped(points[i - 1], points[i], seg > 0 ? (d - lengths[i - 1]) / seg : 1f);
            });
        }

        /// <summary>Kills the tweens whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            int n = 0;
            foreach (var t in TweenManager.Roots())
                if (ReferenceEquals(t.target, target)) { t.Kill(complete); n++; }
            return n;
        }

        internal static Tweener F(object target, DOGetter<float> get, DOSetter<float> set, float end, float duration)
        {
            return DOTween.To(target, get, set, end, duration, (a, b, k) => a + (b - a) * k);
        }

        internal static Tweener V3(object target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float duration, bool snapping)
        {
            return DOTween.To(target, get, v => set(snapping ? Snap(v) : v), end, duration, Vector3.LerpUnclamped);
        }

        internal static Vector3 Snap(Vector3 v) { return new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)); }

        internal static Vector3 With(Vector3 v, int axis, float value)
        {
            if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value;
            return v;
        }

        /// <summary>Fast turns each angle the short way; FastBeyond360 goes the whole way to the given angles.</summary>
        private static Tweener Euler(Transform t, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float duration, RotateMode mode)
        {
            Vector3 from = Vector3.zero, to = end;
            Action startup = () =>
            {
                from = get();
                if (mode == RotateMode.Fast) to = from + new Vector3(Turn(from.x, end.x), Turn(from.y, end.y), Turn(from.z, end.z));
            };
            return new Tweener(t, duration, startup, k => set(k == 1f ? to : Vector3.LerpUnclamped(from, to, k)));
        }

        private static float Turn(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        private static Tweener By(Transform t, Vector3 by, float duration, bool snapping, Action<Vector3> add)
        {
            Vector3 done = Vector3.zero;
            return new Tweener(t, duration, null, k =>
            {
                var now = by * k;
                if (snapping) now = Snap(now);
                add(now - done);
                done = now;
            });
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic g, float endValue, float duration) { return ShortcutExtensions.F(g, () => g.color.a, a => g.color = Alpha(g.color, a), endValue, duration); }
        public static Tweener DOColor(this Graphic g, Color endValue, float duration) { return ColorTo(g, () => g.color, c => g.color = c, endValue, duration); }
        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) { return ShortcutExtensions.F(g, () => g.alpha, a => g.alpha = a, endValue, duration); }

        /// <summary>Types endValue in, one more character as time goes on.</summary>
        public static Tweener DOText(this Text t, string endValue, float duration)
        {
            endValue = endValue ?? "";
            return new Tweener(t, duration, null, k => t.text = endValue.Substring(0, (int)Math.Round(Math.Max(0, Math.Min(1, k)) * endValue.Length)));
        }

        public static Tweener DOAnchorPos(this RectTransform r, Vector2 endValue, float duration) { return V2(r, () => r.anchoredPosition, v => r.anchoredPosition = v, endValue, duration); }
        public static Tweener DOAnchorPosY(this RectTransform r, float endValue, float duration) { return ShortcutExtensions.F(r, () => r.anchoredPosition.y, y => r.anchoredPosition = new Vector2(r.anchoredPosition.x, y), endValue, duration); }
        public static Tweener DOAnchorPos3D(this RectTransform r, Vector3 endValue, float duration) { return ShortcutExtensions.V3(r, () => r.anchoredPosition3D, v => r.anchoredPosition3D = v, endValue, duration, false); }
        public static Tweener DOSizeDelta(this RectTransform r, Vector2 endValue, float duration) { return V2(r, () => r.sizeDelta, v => r.sizeDelta = v, endValue, duration); }

        private static Tweener V2(object target, DOGetter<Vector2> get, DOSetter<Vector2> set, Vector2 end, float duration)
        {
            return DOTween.To(target, get, set, end, duration, (a, b, k) => a + (b - a) * k);
        }

        internal static Color Alpha(Color c, float a) { c.a = a; return c; }

        internal static Tweener ColorTo(object target, DOGetter<Color> get, DOSetter<Color> set, Color end, float duration)
        {
            return DOTween.To(target, get, set, end, duration, (a, b, k) => new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k));
        }
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer s, float endValue, float duration) { return ShortcutExtensions.F(s, () => s.color.a, a => s.color = DOTweenModuleUI.Alpha(s.color, a), endValue, duration); }
        public static Tweener DOColor(this SpriteRenderer s, Color endValue, float duration) { return DOTweenModuleUI.ColorTo(s, () => s.color, c => s.color = c, endValue, duration); }
    }
}
