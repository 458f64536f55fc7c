// Stand-in for the DOTween plug-in (DG.Tweening): tweens of rotation about z, local and world
// moves and an Image's alpha, run in the frame loop, with ease, loops, OnComplete, Kill, Pause
// and Play. The extension methods accept a null tween and do nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, OutQuad }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast }

    public class Tween
    {
        internal static readonly List<Tween> all = new List<Tween>();
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal bool paused, killed, started;
        internal Action begin;
        internal Action<float> apply;

        internal Tween(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target; this.duration = Math.Max(0, duration); this.begin = begin; this.apply = apply;
            all.Add(this);
        }

        float Eased(float p) => ease == Ease.Linear ? p : 1 - (1 - p) * (1 - p);

        internal static void UpdateAll()
        {
            foreach (Tween t in all.ToList())
            {
                if (t.killed || t.paused) continue;
                if (!t.target) { t.killed = true; continue; }
                if (!t.started) { t.started = true; t.begin(); }
                t.elapsed += Time.deltaTime;
                int loop = t.duration <= 0 ? t.loops : (int)(t.elapsed / t.duration);
                bool done = t.loops >= 0 && loop >= t.loops;
                float p = done ? 1 : (t.elapsed - loop * t.duration) / t.duration;
                if (!done && t.loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
                if (done && t.loopType == LoopType.Yoyo && t.loops % 2 == 0) p = 0;
                t.apply(t.Eased(p));
                if (done) { t.killed = true; t.onComplete?.Invoke(); }
            }
            all.RemoveAll(t => t.killed);
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply) : base(target, duration, begin, apply) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { if (t != null) { t.loops = loops; t.loopType = loopType; } return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            t.killed = true;
            if (complete) { t.apply(1); t.onComplete?.Invoke(); }
        }
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.paused = true; return t; }
        public static T Play<T>(this T t) where T : Tween { if (t != null) t.paused = false; return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Only endValue.z is used and the x and y angles stay as they are, whereas DOTween's
        /// DORotate tweens all three axes.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            float from = 0, to = 0;
            return new Tweener(target, duration,
                () => { from = target.WorldZ; to = from + Mathf.DeltaAngle(from, endValue.z); if (Mathf.Abs(to - endValue.z) < 0.01f) to = endValue.z; },
                p => target.localEuler = new Vector3(target.localEuler.x, target.localEuler.y, from + (to - from) * p - (target.WorldZ - target.localEuler.z)));
        }

        /// <summary>
        /// snapping is ignored in these moves, whereas in DOTween true rounds the tweened values to
        /// whole numbers.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) => Move(target, duration, true, v => new Vector3(endValue, v.y, v.z));
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) => Move(target, duration, true, v => new Vector3(v.x, endValue, v.z));
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) => Move(target, duration, false, v => endValue);

        static Tweener Move(Transform target, float duration, bool local, Func<Vector3, Vector3> end)
        {
            Vector3 from = Vector3.zero, to = Vector3.zero;
            return new Tweener(target, duration,
                () => { from = local ? target.localPosition : target.position; to = end(from); },
                p => { Vector3 v = from + (to - from) * p; if (local) target.localPosition = v; else target.position = v; });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.color.a,
                p => target.color = new Color(target.color.r, target.color.g, target.color.b, from + (endValue - from) * p));
        }
    }
}
