// Stand-in for the DOTween plug-in: tweens that advance on the stand-in clock, eases, and the shortcut extensions used.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only the Linear, Sine, Quad, Cubic, Quart, Quint, Expo and Circ eases exist here; DOTween
    /// also has Elastic, Back, Bounce and Flash eases.
    /// </summary>
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
    }

    public abstract class Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        /// <summary>
        /// Duration and elapsed time are decimal here, where DOTween keeps float time.
        /// </summary>
        internal decimal duration, elapsed;
        internal UnityEngine.Object target;
        internal bool hasTarget, started, done;
        internal Action begin;
        internal Action<float> apply;

        // The start value is read when the tween first runs; a tween whose target was destroyed stops without completing.
        internal void Step(decimal dt)
        {
            if (hasTarget && target == null) { done = true; return; }
            if (!started) { started = true; begin(); }
            elapsed += dt;
            float p = duration <= 0 ? 1 : (float)Math.Min(1m, elapsed / duration);
            apply(Easing.Evaluate(ease, p));
            if (p >= 1) { done = true; onComplete?.Invoke(); }
        }
    }

    public class Tweener : Tween
    {
    }

    /// <summary>
    /// Only a Color overload of To exists here; DOTween's To also takes float, int, vector and
    /// other getters.
    /// </summary>
    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();
        static bool hooked;

        internal static Tweener Run<T>(Func<T> get, Action<T> set, Func<T, T> endFrom, Func<T, T, float, T> lerp, float duration, UnityEngine.Object target)
        {
            T from = default, to = default;
            var tween = new Tweener { duration = (decimal)duration, target = target, hasTarget = !ReferenceEquals(target, null) };
            tween.begin = () => { from = get(); to = endFrom(from); };
            tween.apply = t => set(lerp(from, to, t));
            if (!hooked) { hooked = true; Engine.FrameTick += Tick; Engine.Resetting += running.Clear; }
            running.Add(tween);
            return tween;
        }

        static void Tick()
        {
            decimal dt = (decimal)Time.deltaTime; // the step as written (0.02f -> 0.02), so a tween ends on its frame
            foreach (var t in running.ToArray())
                if (!t.done)
                    try { t.Step(dt); } catch (Exception e) { t.done = true; Debug.LogException(e); }
            running.RemoveAll(t => t.done);
        }

        public static Tweener To(Func<Color> getter, Action<Color> setter, Color endValue, float duration) =>
            Run(getter, setter, _ => endValue, (a, b, t) => new Color(
                a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t), duration, null);
    }

    /// <summary>
    /// Only SetEase and OnComplete exist here; DOTween's settings also include SetDelay and
    /// SetLoops, among others.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);

        static Tweener V3(Component target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            DOTween.Run(get, set, _ => end, Lerp, duration, target);

        static Tweener F(Component target, Func<float> get, Action<float> set, float end, float duration) =>
            DOTween.Run(get, set, _ => end, (a, b, t) => a + (b - a) * t, duration, target);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            V3(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            F(target, () => target.localPosition.x, x => { var p = target.localPosition; target.localPosition = new Vector3(x, p.y, p.z); }, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
            F(target, () => target.localPosition.y, y => { var p = target.localPosition; target.localPosition = new Vector3(p.x, y, p.z); }, endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        // Each angle turns the short way round, as DOTween's default rotate mode does.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Run(() => target.localEulerAngles, v => target.localEulerAngles = v,
                s => new Vector3(s.x + Turn(s.x, endValue.x), s.y + Turn(s.y, endValue.y), s.z + Turn(s.z, endValue.z)), Lerp, duration, target);

        static float Turn(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            DOTween.Run(() => target.anchoredPosition, v => target.anchoredPosition = v, _ => endValue,
                (a, b, t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t), duration, target);

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration) =>
            F(target, () => target.fieldOfView, v => target.fieldOfView = v, endValue, duration);
    }

    internal static class Easing
    {
        // In-ease of each family; Out mirrors it and InOut joins the two halves.
        public static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Unset) ease = Ease.OutQuad;
            if (ease == Ease.Linear) return t;
            int i = ease - Ease.InSine, kind = i % 3;
            Func<float, float> f = (i / 3) switch
            {
                0 => x => 1 - (float)Math.Cos(x * Math.PI / 2),
                1 => x => x * x,
                2 => x => x * x * x,
                3 => x => x * x * x * x,
                4 => x => x * x * x * x * x,
                5 => x => x <= 0 ? 0 : (float)Math.Pow(2, 10 * (x - 1)),
                _ => x => 1 - (float)Math.Sqrt(1 - x * x),
            };
            if (kind == 0) return f(t);
            if (kind == 1) return 1 - f(1 - t);
            return t < 0.5f ? f(2 * t) / 2 : 1 - f(2 - 2 * t) / 2;
        }
    }
}
