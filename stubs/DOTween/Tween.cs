// Stand-in for DOTween's tweens (library not available here): tweens run over the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // A tween starts in the frame after the one it was made in (so chained settings apply), waits its
    // delay, takes its start value, then moves to the end value over its duration along its ease, in
    // scaled time or, after SetUpdate(true), unscaled time; at the end it calls OnComplete.
    // A tween whose target was destroyed, or that DOKill killed, ends without OnComplete.
    public abstract class Tween
    {
        internal readonly UnityEngine.Object target;
        private readonly float duration;
        private readonly Action begin;
        private readonly Action<float> apply;
        private readonly int createdFrame;
        private float elapsed;
        private bool started;
        internal bool killed;

        internal Ease ease;
        internal bool isIndependentUpdate;
        internal float delay;
        internal TweenCallback onComplete;

        internal Tween(UnityEngine.Object target, float duration, Ease ease, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.ease = ease;
            this.begin = begin;
            this.apply = apply;
            createdFrame = Time.frameCount;
            TweenRunner.Add(this);
        }

        // One frame of the tween; false once it is over.
        internal bool Step()
        {
            if (target == null || killed)
            {
                return false;
            }
            if (createdFrame == Time.frameCount)
            {
                return true;
            }
            float deltaTime = isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
            if (delay > 0f)
            {
                delay -= deltaTime;
                if (delay > 0f)
                {
                    return true;
                }
                deltaTime = -delay;
                delay = 0f;
            }
            if (!started)
            {
                started = true;
                begin();
            }
            elapsed += deltaTime;
            float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            apply(EaseFormulas.Evaluate(ease, t));
            if (t < 1f)
            {
                return true;
            }
            if (onComplete != null)
            {
                onComplete();
            }
            return false;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
            : base(target, duration, Ease.OutQuad, begin, apply)
        {
        }
    }

    public sealed class Sequence : Tween
    {
        internal Sequence(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
            : base(target, duration, Ease.Linear, begin, apply)
        {
        }
    }

    // Runs every live tween once a frame, from the engine stand-in's frame tick.
    internal static class TweenRunner
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static TweenRunner()
        {
            EngineHost.FrameTick += Tick;
            EngineHost.Resetting += tweens.Clear;
        }

        public static void Add(Tween tween)
        {
            tweens.Add(tween);
        }

        // Marks the live tweens of the target killed; the number marked.
        public static int Kill(UnityEngine.Object target)
        {
            List<Tween> found = tweens.FindAll(tween => tween.target == target && !tween.killed);
            found.ForEach(tween => tween.killed = true);
            return found.Count;
        }

        private static void Tick()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                bool running = false;
                try
                {
                    running = tween.Step();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
                if (!running)
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
