// Stand-in for DOTween's DG.Tweening.DOTween manager, DOVirtual and the update component (headless engine for .NET; not DOTween's code).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    /// <summary>
    /// Only Fast is defined here, while DOTween's RotateMode also has FastBeyond360, WorldAxisAdd
    /// and LocalAxisAdd.
    /// </summary>
    public enum RotateMode
    {
        Fast
    }

    /// <summary>
    /// Only Verbose is defined here, while DOTween also has Default and ErrorsOnly.
    /// </summary>
    public enum LogBehaviour
    {
        Verbose
    }

    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public static class DOTween
    {
        private sealed class Settings : IDOTweenInit
        {
            /// <summary>
            /// Both capacities only reserve room in one shared list, unlike DOTween, which sets
            /// separate capacities for tweeners and sequences.
            /// </summary>
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity)
            {
                tweens.Capacity = Math.Max(tweens.Count, tweenersCapacity + sequencesCapacity);
                return this;
            }
        }

        private static readonly List<Tween> tweens = new List<Tween>();
        private static readonly Settings settings = new Settings();
        private static DOTweenComponent component;

        /// <summary>
        /// All three arguments are ignored in this stub, unlike DOTween, which applies them to its
        /// settings; here Init only makes sure the update object exists.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            EnsureComponent();
            return settings;
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration,
                v => v, (a, b, t) => a + (b - a) * t));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration,
                v => v, (a, b, t) => a + (b - a) * t));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration,
                v => v, (a, b, t) => a + (b - a) * t));
        }

        public static TweenerCore<Vector4, Vector4, VectorOptions> To(DOGetter<Vector4> getter, DOSetter<Vector4> setter, Vector4 endValue, float duration)
        {
            return Add(new TweenerCore<Vector4, Vector4, VectorOptions>(getter, setter, endValue, duration,
                v => v, (a, b, t) => a + (b - a) * t));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && targetOrId != null && (targetOrId.Equals(t.id) || targetOrId.Equals(t.target)))
                {
                    t.KillTween(complete);
                    count++;
                }
            }
            tweens.RemoveAll(t => !t.active);
            return count;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            EnsureComponent();
            tweens.Add(tween);
            return tween;
        }

        internal static void Detach(Tween tween)
        {
            tweens.Remove(tween);
        }

        private static void EnsureComponent()
        {
            if (component == null)
            {
                if (!ReferenceEquals(component, null))
                {
                    tweens.Clear();
                }
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                component = go.AddComponent<DOTweenComponent>();
            }
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.sequenceParent != null)
                {
                    continue;
                }
                if (t.target is UnityEngine.Object unityTarget && unityTarget == null)
                {
                    t.active = false;
                    continue;
                }
                try
                {
                    t.Step(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween was killed after an error in its target or callbacks: " + e);
                    t.KillTween(false);
                }
            }
            tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            return DOTween.To(() => value, v => value = v, to, duration).OnUpdate(() => onVirtualUpdate(value));
        }
    }
}

namespace DG.Tweening.Core
{
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            // Every tween is stepped here in Update, unlike DOTween, which also steps tweens set
            // to LateUpdate or FixedUpdate in those callbacks.
            DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }
}
