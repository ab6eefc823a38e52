// Stand-in for DOTween's DG.Tweening.DOTween (tween manager driven by a hidden runner on the frame loop) and DOVirtual.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, OutCubic, InCirc, InBack, OutBack, OutBounce }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        public static void Init() => EnsureRunner();

        public static Sequence Sequence()
        {
            var s = new Sequence();
            Add(s);
            return s;
        }

        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new TweenerCore<float>(null, getter, setter, endValue, duration, (a, b, f) => a + (b - a) * f);

        public static TweenerCore<int> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            new TweenerCore<int>(null, getter, setter, endValue, duration, (a, b, f) => (int)Math.Round(a + (b - a) * f));

        // Kills the running (not nested) tweens whose target is the given object.
        public static void Kill(object target)
        {
            foreach (var t in tweens.ToArray()) if (t.target != null && ReferenceEquals(t.target, target)) t.Kill();
        }

        public static void KillAll(bool complete = false)
        {
            foreach (var t in tweens.ToArray()) t.Kill(complete);
        }

        internal static void Add(Tween t)
        {
            EnsureRunner();
            tweens.Add(t);
        }

        internal static void Remove(Tween t) => tweens.Remove(t);

        // A destroyed runner means its world is gone, and the tweens it drove with it.
        static void EnsureRunner()
        {
            if (runner != null) return;
            tweens.Clear();
            var go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<DOTweenComponent>();
        }

        // One frame: each tween advances by scaled or unscaled time; finished tweens and tweens of destroyed targets are killed.
        internal static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed) continue;
                if (t.TargetDestroyed) { t.Kill(); continue; }
                t.position += t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                try { t.Goto(t.position); }
                catch (Exception e) { Debug.LogException(e); }
                if (t.completed) t.Kill();
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Update();
    }

    public static class DOVirtual
    {
        // Like the package, the delay ignores Time.timeScale.
        public static Tween DelayedCall(float delay, TweenCallback callback) =>
            DOTween.Sequence().AppendInterval(delay).OnComplete(callback).SetUpdate(true);
    }
}
