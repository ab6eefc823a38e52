// Stand-in for DOTween's Tween, Sequence and TweenerCore (interpolation, ease, delay, loops, callbacks) and their chained settings.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal object target;
        internal float duration, delay, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, started, completed, killed;

        // Length inside a parent sequence: delay plus all loops (an infinite loop counts once).
        internal float Span => delay + duration * Math.Max(loops, 1);
        internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;

        // Moves the tween to time p (delay included): start values are taken on the first step past the delay.
        internal void Goto(float p)
        {
            if (killed || completed || p < delay) return;
            float t = p - delay;
            if (!started) { started = true; Startup(); }
            bool done = loops >= 0 && t >= duration * loops;
            Apply(t, done);
            if (killed) return;
            onUpdate?.Invoke();
            if (!done) return;
            completed = true;
            onComplete?.Invoke();
        }

        internal virtual void Startup() { }
        internal abstract void Apply(float t, bool done);

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete && loops >= 0) Goto(float.MaxValue);
            killed = true;
        }

        // Lerp factor at time t: eased within the loop, played backwards on Yoyo's odd loops, shifted by whole loops when Incremental.
        internal float Factor(float t, bool done)
        {
            int k;
            float f;
            if (done || duration <= 0) { k = Math.Max(loops - 1, 0); f = 1; }
            else { k = (int)(t / duration); f = t / duration - k; }
            if (loopType == LoopType.Yoyo && k % 2 == 1) return Evaluate(ease, 1 - f);
            return (loopType == LoopType.Incremental ? k : 0) + Evaluate(ease, f);
        }

        static float Evaluate(Ease e, float x)
        {
            const float c1 = 1.70158f, c3 = c1 + 1;
            switch (e)
            {
                case Ease.InSine: return 1 - (float)Math.Cos(x * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
                case Ease.InOutSine: return (1 - (float)Math.Cos(Math.PI * x)) / 2;
                case Ease.InQuad: return x * x;
                case Ease.OutQuad: return x * (2 - x);
                case Ease.InOutQuad: return x < 0.5f ? 2 * x * x : 1 - 2 * (1 - x) * (1 - x);
                case Ease.OutCubic: return 1 - (1 - x) * (1 - x) * (1 - x);
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - x * x);
                case Ease.InBack: return c3 * x * x * x - c1 * x * x;
                case Ease.OutBack: x -= 1; return 1 + c3 * x * x * x + c1 * x * x;
                case Ease.OutBounce: return Bounce(x);
                // Any ease without a case above runs linear, whereas DOTween gives every Ease
                // value its own curve.
                default: return x;
            }
        }

        static float Bounce(float x)
        {
            const float n = 7.5625f, d = 2.75f;
            if (x < 1 / d) return n * x * x;
            if (x < 2 / d) { x -= 1.5f / d; return n * x * x + 0.75f; }
            if (x < 2.5f / d) { x -= 2.25f / d; return n * x * x + 0.9375f; }
            x -= 2.625f / d;
            return n * x * x + 0.984375f;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        float lastAt;

        public Sequence Append(Tween t)
        {
            lastAt = duration;
            return Insert(duration, t);
        }

        public Sequence Join(Tween t) => Insert(lastAt, t);

        public Sequence AppendInterval(float interval)
        {
            lastAt = duration;
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            lastAt = duration;
            return Insert(duration, new CallbackTween { onComplete = callback });
        }

        /// <summary>
        /// DOTween exposes Insert publicly for sequences; here it is private, so callers can only
        /// append or join.
        /// </summary>
        Sequence Insert(float at, Tween t)
        {
            DOTween.Remove(t);
            items.Add((at, t));
            duration = Math.Max(duration, at + t.Span);
            return this;
        }

        internal override void Apply(float t, bool done)
        {
            // Children get the time since the sequence's start, not the time within one loop, so a
            // looping sequence never replays them once they complete, unlike a DOTween sequence.
            for (int i = 0; i < items.Count && !killed; i++)
                if (t >= items[i].at) items[i].tween.Goto(t - items[i].at);
        }

        sealed class CallbackTween : Tween
        {
            internal override void Apply(float t, bool done) { }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }

        // Tweens play on creation and nothing here pauses them, so Play only hands the tween on.
        public static T Play<T>(this T t) where T : Tween => t;

        /// <summary>
        /// DOTween offers From for float, color and other tweens too; here only Vector3 tweens have
        /// it.
        /// </summary>
        public static TweenerCore<Vector3> From(this TweenerCore<Vector3> t, Vector3 fromValue, bool setImmediately, bool isRelative)
        {
            t.startValue = isRelative ? t.getter() + fromValue : fromValue;
            t.fromSet = true;
            if (setImmediately) t.setter(t.startValue);
            return t;
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T> : Tween
    {
        internal readonly DOGetter<T> getter;
        internal readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        internal T startValue;
        readonly T endValue;
        internal bool fromSet;

        internal TweenerCore(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            DOTween.Add(this);
        }

        internal override void Startup()
        {
            if (!fromSet) startValue = getter();
        }

        internal override void Apply(float t, bool done)
        {
            if (!TargetDestroyed) setter(lerp(startValue, endValue, Factor(t, done)));
        }
    }
}
