// Stand-in for DOTween: delayed calls, scale tweens and sequences that tick on the engine loop
// through a hidden runner object. A tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Start registers each tween with the runner, whose Update advances it by scaled or unscaled
    /// frame time until Goto reaches the duration and Complete fires onComplete; a sequence plays
    /// appended tweens from their start offsets while the runner skips them. Unlike DOTween, whose
    /// default ease is OutQuad, every change here is linear.
    /// </summary>
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal float duration, elapsed;
        internal bool killed, complete, unscaled, nested;

        internal virtual bool TargetLost => false;
        internal virtual void Apply(float time) { }

        internal void Goto(float time)
        {
            elapsed = Math.Min(time, duration);
            Apply(elapsed);
            if (elapsed >= duration) Complete();
        }

        internal void Complete()
        {
            if (complete) return;
            Apply(duration);
            complete = killed = true;
            onComplete?.Invoke();
        }

        internal static T Start<T>(T tween) where T : Tween
        {
            DOTweenRunner.Ensure();
            DOTweenRunner.tweens.Add(tween);
            return tween;
        }
    }

    public abstract class Tweener : Tween { }

    internal sealed class ScaleTweener : Tweener
    {
        internal Transform target;
        internal Vector3 to, from;
        private bool started;

        internal override bool TargetLost => target == null;

        internal override void Apply(float time)
        {
            if (!started) from = target.localScale;
            started = true;
            target.localScale = Vector3.Lerp(from, to, duration > 0 ? time / duration : 1);
        }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<(float start, Tween tween)> items = new List<(float, Tween)>();

        internal override bool TargetLost => items.Any(i => i.tween.TargetLost);

        internal override void Apply(float time)
        {
            foreach (var (start, tween) in items)
                if (time >= start && !tween.complete) tween.Goto(time - start);
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => Tween.Start(new Sequence());
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            Tween.Start(new Delay { duration = delay, onComplete = callback, unscaled = ignoreTimeScale });

        private sealed class Delay : Tween { }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            Tween.Start(new ScaleTweener { target = target, to = Vector3.one * endValue, duration = duration });
    }

    public static class TweenExtensions
    {
        /// <summary>With complete, jumps to the end first and fires the completion callback.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (complete && !t.killed) t.Complete();
            t.killed = true;
        }

        public static bool IsActive(this Tween t) => !t.killed;
        public static bool IsPlaying(this Tween t) => !t.killed && !t.complete;
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            t.nested = true;
            s.items.Add((s.duration, t));
            s.duration += t.duration;
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += interval;
            return s;
        }
    }

    internal sealed class DOTweenRunner : MonoBehaviour
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenRunner runner;

        internal static void Ensure()
        {
            if (runner != null) return;
            var go = new GameObject("[DOTween]");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<DOTweenRunner>();
        }

        private void Update()
        {
            foreach (Tween t in tweens.ToList())
            {
                if (t.nested || t.killed) continue;
                if (t.TargetLost) t.killed = true;
                else t.Goto(t.elapsed + (t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime));
            }
            tweens.RemoveAll(t => t.killed || t.nested);
        }

        private void OnDestroy() => tweens.Clear();
    }
}
