/*
 * Serializable settings for one tween: duration, delay, autoplay, looping, easing, and a Vector4
 * from/to range. IsActing is never saved. ShallowCopy copies every field into a new instance, and
 * the Vector4 values are copied because they are structs.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace com.bribevex.SDK
{
    [Serializable]
    public class TweenData
    {
        public bool IsShieldTimeScale;
        [NonSerialized]
        public bool IsActing;
        public bool IsActive;
        public float Time;
        public float DelayTime;
        public bool IsDelayValue;
        public bool IsAutoPlay;
        public bool IsOnce;
        public bool IsLoop;
        public int TweenCount;
        public DG.Tweening.Ease DoTweenType;
        public LoopType LoopType;
        public Vector4 From;
        public Vector4 To;

        public float TimeRate = 1f;

        public object ShallowCopy()
        {
            return MemberwiseClone();
        }
    }
}
