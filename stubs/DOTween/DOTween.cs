// Stand-in for DOTween's core: tweens advanced by the engine's frames, eased OutQuad (DOTween's default), with OnComplete and Kill.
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

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineLoop.Updated += Update;
            EngineLoop.Resetting += KillAll;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Play(null, duration, () =>
            {
                float from = getter();
                return t => setter(from + (endValue - from) * t);
            });
        }

        /// <summary>Starts a tween; begin reads the start value on its first frame and returns the setter of the eased fraction.</summary>
        internal static Tweener Play(object target, float duration, Func<Action<float>> begin)
        {
            Tweener tweener = new Tweener(target, duration, begin);
            tweens.Add(tweener);
            return tweener;
        }

        /// <summary>Stops every running tween of the target, without completing it.</summary>
        internal static void Kill(object target)
        {
            foreach (Tween tween in tweens)
            {
                if (tween.target == target)
                {
                    tween.isActive = false;
                }
            }
        }

        private static void Update(float deltaTime)
        {
            // Tweens started by a callback during this pass wait for the next frame.
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.isActive)
                {
                    tween.Advance(deltaTime);
                }
            }
            tweens.RemoveAll(t => !t.isActive);
        }

        private static void KillAll()
        {
            foreach (Tween tween in tweens)
            {
                tween.isActive = false;
            }
            tweens.Clear();
        }
    }

    public abstract class Tween
    {
        internal bool isActive = true;
        internal TweenCallback onComplete;

        internal readonly object target;
        private readonly float duration;
        private readonly Func<Action<float>> begin;
        private Action<float> apply;
        private double elapsed;

        internal Tween(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        internal void Advance(float deltaTime)
        {
            if (target is UnityEngine.Object unityObject && unityObject == null)
            {
                isActive = false;
                return;
            }
            if (apply == null)
            {
                apply = begin();
            }
            elapsed += deltaTime;
            if (elapsed >= duration)
            {
                Complete();
                return;
            }
            float t = (float)(elapsed / duration);
            apply(t * (2f - t));
        }

        /// <summary>Sets the end value, stops, then calls OnComplete once.</summary>
        internal void Complete()
        {
            if (apply == null)
            {
                apply = begin();
            }
            apply(1f);
            isActive = false;
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, float duration, Func<Action<float>> begin)
            : base(target, duration, begin)
        {
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween; with complete, it first jumps to the end and calls OnComplete. A null or finished tween is ignored.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.isActive)
            {
                return;
            }
            if (complete)
            {
                t.Complete();
            }
            else
            {
                t.isActive = false;
            }
        }
    }
}
