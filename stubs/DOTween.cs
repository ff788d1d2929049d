// Stand-in for DOTween (DG.Tweening): linear tweens on the stand-in player loop's time, OnComplete at their end.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InOutSine
    }

    public class Tween
    {
        internal TweenCallback onComplete;
        internal bool killed;
        public void Kill() { killed = true; }
    }

    public class Tweener : Tween
    {
        internal static Tweener To<T>(Func<T> get, Action<T> set, T to, float duration, Func<T, T, float, T> lerp)
        {
            Tweener tw = new Tweener();
            T from = get();
            float elapsed = 0;
            PlayerLoop.updaters.Add(dt =>
            {
                if (tw.killed)
                {
                    return false;
                }
                elapsed += dt;
                float k = Math.Min(1, elapsed / duration);
                set(lerp(from, to, k));
                if (k < 1)
                {
                    return true;
                }
                if (tw.onComplete != null)
                {
                    tw.onComplete();
                }
                return false;
            });
            return tw;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
        public static T SetAutoKill<T>(this T t) where T : Tween { return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.To(() => target.position, v => target.position = v, endValue, duration, (a, b, k) => a + (b - a) * k);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Tweener.To(() => target.color, v => target.color = v, endValue, duration,
                (a, b, k) => new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return Tweener.To(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, (a, b, k) => a + (b - a) * k);
        }
    }
}
