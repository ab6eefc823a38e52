// Stand-in for DOTween's shortcut extensions (the DO… tweens on Transform, RectTransform, Graphic and CanvasGroup).
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween's shortcuts return TweenerCore&lt;T1, T2, TPlugOptions&gt; and take more optional
    /// arguments, such as snapping on DOMove; these return a one-parameter TweenerCore and leave
    /// most such arguments out.
    /// </summary>
    public static class ShortcutExtensions
    {
        static TweenerCore<float> F(object target, DOGetter<float> g, DOSetter<float> s, float end, float d) =>
            new TweenerCore<float>(target, g, s, end, d, (a, b, f) => a + (b - a) * f);

        static TweenerCore<Vector3> V3(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float d) =>
            new TweenerCore<Vector3>(target, g, s, end, d, (a, b, f) => a + (b - a) * f);

        public static TweenerCore<Vector3> DOMove(this Transform t, Vector3 endValue, float duration) =>
            V3(t, () => t.position, v => t.position = v, endValue, duration);

        public static TweenerCore<float> DOMoveY(this Transform t, float endValue, float duration) =>
            F(t, () => t.position.y, y => { var p = t.position; p.y = y; t.position = p; }, endValue, duration);

        public static TweenerCore<Vector3> DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            V3(t, () => t.localPosition, v => t.localPosition = snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v, endValue, duration);

        public static TweenerCore<float> DOLocalMoveX(this Transform t, float endValue, float duration) =>
            F(t, () => t.localPosition.x, x => { var p = t.localPosition; p.x = x; t.localPosition = p; }, endValue, duration);

        public static TweenerCore<Vector3> DOScale(this Transform t, Vector3 endValue, float duration) =>
            V3(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        public static TweenerCore<Vector3> DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static TweenerCore<float> DOScaleX(this Transform t, float endValue, float duration) =>
            F(t, () => t.localScale.x, x => { var s = t.localScale; s.x = x; t.localScale = s; }, endValue, duration);

        public static TweenerCore<Vector3> DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration, mode);

        public static TweenerCore<Vector3> DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration, mode);

        // Fast turns each axis the short way; FastBeyond360 goes the full difference; LocalAxisAdd adds endValue to the start.
        static TweenerCore<Vector3> Rotate(Transform t, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float d, RotateMode mode)
        {
            // LocalAxisAdd here adds endValue to the start Euler angles axis by axis, whereas
            // DOTween turns the transform around its own local axes.
            Func<Vector3, Vector3, float, Vector3> lerp = mode == RotateMode.LocalAxisAdd ? (a, b, f) => a + b * f
                : mode == RotateMode.FastBeyond360 ? (a, b, f) => a + (b - a) * f
                : (a, b, f) => a + new Vector3(Shortest(a.x, b.x), Shortest(a.y, b.y), Shortest(a.z, b.z)) * f;
            return new TweenerCore<Vector3>(t, g, s, end, d, lerp);
        }

        static float Shortest(float a, float b)
        {
            float d = (b - a) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        // Jumps to a new random offset (within strength) vibrato times a second, fading out, and ends where it started.
        public static TweenerCore<Vector3> DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato)
        {
            int segment = -1;
            Vector3 offset = Vector3.zero;
            var tw = new TweenerCore<Vector3>(t, () => t.localPosition, v => t.localPosition = v, Vector3.zero, duration, (a, b, f) =>
            {
                if (f >= 1) return a;
                int s = (int)(f * Math.Max(1f, vibrato * duration));
                if (s != segment)
                {
                    segment = s;
                    offset = Vector3.Scale(strength, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)));
                }
                return a + offset * (1 - f);
            });
            // DOTween also takes randomness, snapping and fadeOut and defaults vibrato to 10; here
            // each jump lands anywhere in the strength box and the shake always fades.
            return tw.SetEase(Ease.Linear);
        }

        public static TweenerCore<Vector2> DOAnchorPos(this RectTransform t, Vector2 endValue, float duration) =>
            new TweenerCore<Vector2>(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration, (a, b, f) => a + (b - a) * f);

        public static TweenerCore<float> DOAnchorPosX(this RectTransform t, float endValue, float duration) =>
            F(t, () => t.anchoredPosition.x, x => { var p = t.anchoredPosition; p.x = x; t.anchoredPosition = p; }, endValue, duration);

        public static TweenerCore<float> DOFade(this Graphic g, float endValue, float duration) =>
            F(g, () => g.color.a, a => { var c = g.color; c.a = a; g.color = c; }, endValue, duration);

        public static TweenerCore<Color> DOColor(this Graphic g, Color endValue, float duration) =>
            new TweenerCore<Color>(g, () => g.color, c => g.color = c, endValue, duration, (a, b, f) => a + (b - a) * f);

        public static TweenerCore<float> DOFade(this CanvasGroup g, float endValue, float duration) =>
            F(g, () => g.alpha, a => g.alpha = a, endValue, duration);

        /// <summary>
        /// DOTween's DOKill takes an optional complete flag and returns the number of tweens
        /// killed; this one has neither.
        /// </summary>
        public static void DOKill(this Component target) => DOTween.Kill(target);
    }
}
