// Stand-in for DOTween's shortcut, settings and control extension methods (headless engine for .NET; not DOTween's code).
using System;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.position, v => target.position = Snap(v, snapping), endValue, duration), target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.localPosition, v =>
            {
                Vector3 p = target.localPosition;
                p.y = snapping ? (float)Math.Round(v.y) : v.y;
                target.localPosition = p;
            }, new Vector3(0f, endValue, 0f), duration), target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration), target);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // The mode argument is ignored in this stub, and every axis turns the short way
            // through ShortAngle; a y change of 270 degrees becomes 270 % 360 = 270, which is
            // above 180, so it turns -90. DOTween honours RotateMode and would turn the full way
            // with FastBeyond360.
            TweenerCore<Quaternion, Vector3, QuaternionOptions> t = new TweenerCore<Quaternion, Vector3, QuaternionOptions>(
                () => target.rotation, q => target.rotation = q, endValue, duration,
                q => q.eulerAngles, (a, b, k) =>
                {
                    Vector3 diff = b - a;
                    diff = new Vector3(ShortAngle(diff.x), ShortAngle(diff.y), ShortAngle(diff.z));
                    return Quaternion.Euler(a + diff * k);
                });
            return Targeted(DOTween.Add(t), target);
        }

        private static T Targeted<T>(T tween, object target) where T : Tween
        {
            tween.target = target;
            return tween;
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        private static float ShortAngle(float degrees)
        {
            degrees %= 360f;
            if (degrees > 180f)
            {
                degrees -= 360f;
            }
            else if (degrees < -180f)
            {
                degrees += 360f;
            }
            return degrees;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object objectId) where T : Tween => With(t, () => t.id = objectId);

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.started)
            {
                t.delay = Math.Max(0f, delay);
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (!t.started)
            {
                t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            // In this stub, loopType is stored even on a tween that has already started. In
            // DOTween, SetLoops leaves a started tween unchanged.
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween => With(t, () => t.easeType = ease);

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween => With(t, () => t.isIndependentUpdate = isIndependentUpdate);

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween => With(t, () => t.autoKill = autoKillOnCompletion);

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween => With(t, () => t.onComplete = action);

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween => With(t, () => t.onUpdate = action);

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween => With(t, () => t.onStepComplete = action);

        private static T With<T>(T t, Action set)
        {
            set();
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) => With(s, () => s.Insert(s.Duration, t, true));

        public static Sequence Join(this Sequence s, Tween t) => With(s, () => s.Insert(s.LastStart, t, false));

        public static Sequence AppendInterval(this Sequence s, float interval) => With(s, () => s.AddInterval(interval));
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active)
            {
                t.isPlaying = true;
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t.active)
            {
                t.isPlaying = false;
            }
            return t;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t.sequenceParent == null)
            {
                t.KillTween(complete);
            }
        }
    }
}
