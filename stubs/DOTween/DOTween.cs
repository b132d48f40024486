// Stand-in for DOTween (DG.Tweening): transform tweens and delayed calls advanced on EngineLoop.AfterUpdate
// by Time.deltaTime; a tween snaps to its end value, then calls OnComplete; tweens of destroyed targets drop;
// Kill stops one.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these five eases exist here; DOTween offers many more.
    /// </summary>
    public enum Ease { OutQuad, InCubic, OutExpo, InBack, OutBack }

    public class Tween
    {
        private static readonly List<Tween> running = new List<Tween>();

        private readonly UnityEngine.Object target;
        private readonly float duration;
        private readonly Action<float> apply;
        private float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;

        internal Tween(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            running.Add(this);
        }

        [ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.AfterUpdate += Step;
            EngineLoop.SceneReset += running.Clear;
        }

        private static void Step()
        {
            foreach (var t in running.ToArray())
            {
                if (t.apply != null && t.target == null)
                {
                    running.Remove(t);
                    continue;
                }
                t.elapsed += Time.deltaTime;
                var done = t.elapsed >= t.duration;
                t.apply?.Invoke(done ? 1f : Evaluate(t.ease, t.elapsed / t.duration));
                if (!done) continue;
                running.Remove(t);
                t.onComplete?.Invoke();
            }
        }

        // Stops the tween where it is, without its OnComplete.
        public void Kill() => running.Remove(this);

        private static float Evaluate(Ease ease, float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1f;
            switch (ease)
            {
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutExpo: return 1f - MathF.Pow(2f, -10f * t);
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                default: return 1f + c3 * MathF.Pow(t - 1f, 3f) + c1 * MathF.Pow(t - 1f, 2f); // OutBack
            }
        }
    }

    public class Tweener : Tween
    {
        // The start value is read on the first step, as DOTween does; at 1 the end value is set exactly.
        internal Tweener(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
            : base(target, duration, Lerp(get, set, end)) { }

        private static Action<float> Lerp(Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            var started = false;
            var start = Vector3.zero;
            return e =>
            {
                if (!started) { start = get(); started = true; }
                set(e == 1f ? end : start + (end - start) * e);
            };
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            YOnly(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            YOnly(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
            YOnly(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        // Only y is tweened; x and z keep their live values.
        private static Tweener YOnly(Transform target, Func<Vector3> get, Action<Vector3> set, float y, float duration) =>
            new Tweener(target, get, v => { var c = get(); c.y = v.y; set(c); }, new Vector3(0f, y, 0f), duration);
    }

    public static class DOVirtual
    {
        /// <summary>
        /// Counts scaled Time.deltaTime through Step, whereas DOTween's DelayedCall ignores the
        /// time scale unless told otherwise.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback) =>
            new Tween(null, delay, null) { onComplete = callback };
    }
}
