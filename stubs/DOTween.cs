// A plain stand-in for DOTween, not that library: linear tweens of a scale or an image's alpha,
// advanced by the stand-in engine's frame loop in scaled time.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear }

    public class Tween
    {
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;
        float elapsed, delay;
        bool begun;
        TweenCallback onComplete;

        internal Tween(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            Engine.tweens.Add(this);
        }

        public void Kill() => Engine.tweens.Remove(this);

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public Tween SetEase(Ease ease) => this;

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        // The start value is read when the delay has passed.
        internal void Tick(float deltaTime)
        {
            if (target == null)
            {
                Kill();
                return;
            }
            elapsed += deltaTime;
            if (elapsed < delay) return;
            if (!begun)
            {
                begun = true;
                begin();
            }
            float t = duration <= 0 ? 1f : Math.Min(1f, (elapsed - delay) / duration);
            apply(t);
            if (t < 1f) return;
            Kill();
            if (onComplete != null) Engine.Safe(() => onComplete());
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = default;
            return new Tween(target, duration, () => from = target.localScale,
                t => target.localScale = from + (new Vector3(endValue, endValue, endValue) - from) * t);
        }

        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            float from = 0f;
            return new Tween(target, duration, () => from = target.color.a,
                t => target.color = new Color(target.color.r, target.color.g, target.color.b, from + (endValue - from) * t));
        }
    }
}
