// Stand-in for DOTween (DG.Tweening): tweens that the engine's frames advance along their ease.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, OutBounce }

    public class Tween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Action<float> apply;
        float elapsed;
        Ease ease = Ease.OutQuad;
        Action onComplete;

        internal Tween(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            active.Add(this);
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public void Kill() => active.Remove(this);

        internal static void Step(float deltaTime)
        {
            foreach (var tween in active.ToArray())
            {
                if (tween.target is not null && tween.target == null)
                {
                    active.Remove(tween);
                    continue;
                }
                tween.elapsed += deltaTime;
                // DOTween ends a tween only once its elapsed time reaches the duration. This stub
                // also ends it half a frame early, so the last frame snaps to the end value.
                bool done = tween.elapsed >= tween.duration - deltaTime / 2;
                tween.apply(done ? 1 : tween.Evaluate(tween.elapsed / tween.duration));
                if (!done) continue;
                active.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }

        float Evaluate(float t)
        {
            if (ease == Ease.OutQuad) return 1 - (1 - t) * (1 - t);
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }

        internal static float Lerp(float from, float to, float t) => t >= 1 ? to : from + (to - from) * t;
        internal static Vector3 Lerp(Vector3 from, Vector3 to, float t) => t >= 1 ? to : from + (to - from) * t;
    }

    public static class DOTween
    {
        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float start = getter();
            return new Tween(null, duration, t => setter(Tween.Lerp(start, endValue, t)));
        }

        public static Tween ToAlpha(Func<Color> getter, Action<Color> setter, float endValue, float duration)
        {
            float start = getter().a;
            return new Tween(null, duration, t =>
            {
                var color = getter();
                color.a = Tween.Lerp(start, endValue, t);
                setter(color);
            });
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            // The start position is read when the tween is created. DOTween reads it when the
            // tween starts playing.
            var start = target.position;
            return new Tween(target, duration, t => target.position = Tween.Lerp(start, endValue, t));
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.eulerAngles;
            return new Tween(target, duration, t => target.eulerAngles = Tween.Lerp(start, endValue, t));
        }

        public static Tween DOFade(this Image target, float endValue, float duration) =>
            DOTween.ToAlpha(() => target.color, color => target.color = color, endValue, duration);
    }
}
