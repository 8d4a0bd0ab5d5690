// Stand-in for DOTween's Tween, Tweener, TweenerCore and Sequence (headless engine for .NET; not DOTween's code).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal const float Epsilon = 0.0001f;

        internal object id;
        internal object target;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal TweenCallback onStepComplete;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal Sequence sequenceParent;
        internal float delayElapsed;
        internal float elapsed;
        internal int completedLoops;
        internal bool started;

        internal abstract float Duration { get; }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : Duration * loops; }
        }

        internal abstract void Startup();

        internal abstract void ApplyAt(float position, int loopIndex);

        /// <summary>
        /// dt is used as given, unlike DOTween, where a tween's own timeScale multiplies it.
        /// </summary>
        internal void Step(float dt)
        {
            if (!active || !isPlaying || isComplete)
            {
                return;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay - Epsilon)
                {
                    return;
                }
                dt = Math.Max(0f, delayElapsed - delay);
                delayElapsed = delay;
            }
            MoveTo(elapsed + dt);
        }

        internal void MoveTo(float position)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            float d = Duration;
            int count = loops < 0 && d <= 0f ? 1 : loops;
            bool complete = false;
            int loopIndex;
            float loopPos;
            if (count >= 0 && (d <= 0f || position >= d * count - Epsilon))
            {
                complete = true;
                position = d * count;
                loopIndex = count - 1;
                loopPos = d;
            }
            else
            {
                position = Math.Max(0f, position);
                loopIndex = (int)(position / d);
                loopPos = position - loopIndex * d;
                if (loopPos >= d - Epsilon)
                {
                    loopIndex++;
                    loopPos = 0f;
                }
            }
            elapsed = position;
            if (loopIndex < completedLoops)
            {
                completedLoops = loopIndex;
                isComplete = false;
            }
            while (completedLoops < loopIndex && active)
            {
                ApplyLoop(d, completedLoops);
                completedLoops++;
                Invoke(onStepComplete);
            }
            if (!active)
            {
                return;
            }
            ApplyLoop(loopPos, loopIndex);
            Invoke(onUpdate);
            if (complete && !isComplete && active)
            {
                isComplete = true;
                completedLoops = count;
                Invoke(onStepComplete);
                Invoke(onComplete);
                if (autoKill && sequenceParent == null)
                {
                    active = false;
                }
            }
        }

        private void ApplyLoop(float loopPos, int loopIndex)
        {
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1)
            {
                loopPos = Duration - loopPos;
            }
            ApplyAt(loopPos, loopIndex);
        }

        internal void Invoke(TweenCallback callback)
        {
            if (callback != null)
            {
                callback();
            }
        }

        internal virtual void KillTween(bool complete)
        {
            if (!active)
            {
                return;
            }
            if (complete && !isComplete && loops >= 0)
            {
                MoveTo(FullDuration);
            }
            active = false;
        }
    }

    /// <summary>
    /// Empty here, unlike DOTween's Tweener, which adds methods such as ChangeStartValue and
    /// ChangeEndValue.
    /// </summary>
    public abstract class Tweener : Tween
    {
    }

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener
    {
        private readonly DOGetter<T1> getter;
        private readonly DOSetter<T1> setter;
        private readonly Func<T1, T2> toStart;
        private readonly Func<T2, T2, float, T1> interpolate;
        private readonly float duration;
        internal T2 startValue;
        internal T2 endValue;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration,
            Func<T1, T2> toStart, Func<T2, T2, float, T1> interpolate)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = Math.Max(0f, duration);
            this.toStart = toStart;
            this.interpolate = interpolate;
        }

        internal override float Duration
        {
            get { return duration; }
        }

        internal override void Startup()
        {
            startValue = toStart(getter());
        }

        internal override void ApplyAt(float position, int loopIndex)
        {
            float t = EaseCurves.Evaluate(easeType, position, duration);
            if (loopType == LoopType.Incremental)
            {
                t += loopIndex;
            }
            setter(interpolate(startValue, endValue, t));
        }
    }

    public sealed class Sequence : Tween
    {
        private struct Item
        {
            public Tween Tween;
            public float Start;
            public float End;
        }

        private readonly List<Item> items = new List<Item>();
        private float duration;
        private float lastStart;
        private float position;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal override float Duration
        {
            get { return duration; }
        }

        internal void Insert(float at, Tween t, bool setLastStart)
        {
            if (t == null || !t.active || t.sequenceParent != null || started)
            {
                return;
            }
            DOTween.Detach(t);
            t.sequenceParent = this;
            if (t.loops < 0)
            {
                t.loops = 1;
            }
            at += t.delay;
            t.delay = 0f;
            float end = at + t.FullDuration;
            items.Add(new Item { Tween = t, Start = at, End = end });
            duration = Math.Max(duration, end);
            if (setLastStart)
            {
                lastStart = at;
            }
        }

        internal void AddInterval(float interval)
        {
            if (!started)
            {
                lastStart = duration;
                duration += Math.Max(0f, interval);
            }
        }

        internal float LastStart
        {
            get { return lastStart; }
        }

        internal override void Startup()
        {
            position = 0f;
        }

        internal override void ApplyAt(float target, int loopIndex)
        {
            target = EaseCurves.Evaluate(easeType, target, duration) * duration;
            if (target >= position)
            {
                for (int i = 0; i < items.Count && active; i++)
                {
                    Item item = items[i];
                    if (item.Start <= target && (item.End > position || !item.Tween.started))
                    {
                        item.Tween.MoveTo(target - item.Start);
                    }
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0 && active; i--)
                {
                    Item item = items[i];
                    if (item.Start < position && item.End > target && item.Tween.started)
                    {
                        item.Tween.MoveTo(Math.Max(0f, target - item.Start));
                    }
                }
            }
            position = target;
        }

        internal override void KillTween(bool complete)
        {
            base.KillTween(complete);
            foreach (Item item in items)
            {
                item.Tween.active = false;
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// The option structs are empty in this stub, while DOTween's hold settings such as snapping.
    /// </summary>
    public struct FloatOptions
    {
    }

    public struct VectorOptions
    {
    }

    public struct QuaternionOptions
    {
    }
}
