// Stand-in for the DOTween tween library: the tweens the game starts move their values over the
// runner's game time (World.Frame) and call OnComplete at the end; killed tweens do not complete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, OutBack, OutCubic, InOutSine, OutQuint }
    public enum LoopType { Restart, Yoyo }
    public delegate void TweenCallback();

    public class Tweener
    {
        internal object target;
        internal float duration, elapsed, delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal Func<float> getFloat;
        internal Func<Vector3> getVector;
        internal Action<float> setFloat;
        internal Action<Vector3> setVector;
        internal float fromFloat, toFloat;
        internal Vector3 fromVector, toVector;
        internal bool started, fixedStart, killed;
        internal TweenCallback onComplete;

        internal float Eased(float t)
        {
            switch (ease)
            {
                case Ease.OutBack: { const float s = 1.70158f; t -= 1; return t * t * ((s + 1) * t + s) + 1; }
                case Ease.OutCubic: t -= 1; return t * t * t + 1;
                case Ease.InOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1));
                case Ease.OutQuint: t -= 1; return t * t * t * t * t + 1;
                default: return t;
            }
        }

        internal void Apply(float t)
        {
            t = Eased(t);
            if (setFloat != null) setFloat(fromFloat + (toFloat - fromFloat) * t);
            else setVector(Vector3.LerpUnclamped(fromVector, toVector, t));
        }

        // Advances the tween; true once every loop has ended.
        internal bool Advance(float dt)
        {
            if (target is Component c && c.gameObject != null && c.gameObject.destroyed) return killed = true;
            elapsed += dt;
            if (elapsed < delay) return false;
            if (!started)
            {
                started = true;
                if (!fixedStart) { if (getFloat != null) fromFloat = getFloat(); else fromVector = getVector(); }
            }
            float run = elapsed - delay;
            int loop = duration <= 0 ? loops : (int)(run / duration);
            if (loop >= loops)
            {
                Apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
                return true;
            }
            float t = (run - loop * duration) / duration;
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - t : t);
            return false;
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(object target, float duration, Func<float> get, Action<float> set, float to)
            => Add(new Tweener { target = target, duration = duration, getFloat = get, setFloat = set, toFloat = to });

        internal static Tweener Add(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 to)
            => Add(new Tweener { target = target, duration = duration, getVector = get, setVector = set, toVector = to });

        static Tweener Add(Tweener t) { tweens.Add(t); return t; }

        public static bool IsTweening(object target) => tweens.Any(t => t.target == target && !t.killed);

        public static int Kill(object target)
        {
            var hit = tweens.Where(t => t.target == target && !t.killed).ToList();
            foreach (var t in hit)
            {
                t.killed = true;
                tweens.Remove(t);
            }
            return hit.Count;
        }

        public static void KillAll() => tweens.Clear();

        /// <summary>Called by the runner once a frame.</summary>
        public static void Update(float dt)
        {
            foreach (var t in tweens.ToList())
            {
                if (t.killed || !t.Advance(dt)) continue;
                tweens.Remove(t);
                if (!t.killed) { t.killed = true; t.onComplete?.Invoke(); }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// isIndependentUpdate is ignored here, so every tween runs on the dt passed to Update;
        /// DOTween with true runs the tween on unscaled time.
        /// </summary>
        public static Tweener SetUpdate(this Tweener t, bool isIndependentUpdate) => t;
        public static Tweener SetEase(this Tweener t, Ease ease) { t.ease = ease; return t; }
        public static Tweener SetDelay(this Tweener t, float delay) { t.delay = delay; return t; }
        /// <summary>
        /// A loops value of -1, which means endless in DOTween, makes this stub end the tween at
        /// its end value as soon as its delay has passed.
        /// </summary>
        public static Tweener SetLoops(this Tweener t, int loops, LoopType loopType) { t.loops = loops; t.loopType = loopType; return t; }
        public static Tweener OnComplete(this Tweener t, TweenCallback action) { t.onComplete = action; return t; }

        public static Tweener ChangeStartValue(this Tweener t, Vector3 value)
        {
            t.fixedStart = true;
            t.fromVector = value;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 to, float d) => DOTween.Add(t, d, () => t.position, v => t.position = v, to);
        public static Tweener DOMoveY(this Transform t, float to, float d) => DOTween.Add(t, d, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), to);
        public static Tweener DOLocalMove(this Transform t, Vector3 to, float d) => DOTween.Add(t, d, () => t.localPosition, v => t.localPosition = v, to);
        public static Tweener DOLocalMoveX(this Transform t, float to, float d) => DOTween.Add(t, d, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), to);
        public static Tweener DOLocalMoveY(this Transform t, float to, float d) => DOTween.Add(t, d, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), to);
        public static Tweener DOScale(this Transform t, Vector3 to, float d) => DOTween.Add(t, d, () => t.localScale, v => t.localScale = v, to);
        public static Tweener DOFade(this CanvasGroup g, float to, float d) => DOTween.Add(g, d, () => g.alpha, a => g.alpha = a, to);

        public static Tweener DOFade(this Graphic g, float to, float d)
            => DOTween.Add(g, d, () => g.color.a, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a), to);

        /// <summary>
        /// complete is ignored here: killed tweens stop where they are and never call OnComplete,
        /// whereas DOTween with true first sends them to their end and runs their callbacks.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);
    }
}
