/*
 * Drives, as one unit, every Tween under this object whose nearest TweenGroup, searched upward
 * from the tween itself, is this one, so nested groups keep their own tweens. The tween list is
 * rebuilt on every call by walking all descendants, inactive ones included, and checking each
 * one's owner. Tweens added or removed at runtime are picked up with no registration step, at the
 * cost of a hierarchy walk per call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 动效盒子：一起播放子节点上属于自己的Tween（嵌套的TweenGroup下的归嵌套的那个）
    /// </summary>
    public class TweenGroup : MonoBehaviour
    {
        public UIActorGroupType UiActorGroupType = UIActorGroupType.Default;

        [System.NonSerialized]
        public string UIDynamicEffectName;

        /// <summary>
        /// 所有Tween里最长的一次播放时间（无限循环的不计）
        /// </summary>
        public float TimeInSeconds
        {
            get
            {
                // Starts at 0, so a group that owns no tweens reports 0 seconds.
                float time = 0;
                foreach (var tween in GetTweens())
                {
                    time = Mathf.Max(time, tween.TotalTime);
                }
                return time;
            }
        }

        public void Play(bool isReverse)
        {
            foreach (var tween in GetTweens())
            {
                if (isReverse)
                {
                    tween.PerformReverseActing();
                }
                else
                {
                    tween.PerformActing();
                }
            }
        }

        public void StopPlay()
        {
            foreach (var tween in GetTweens())
            {
                tween.KillActing();
            }
        }

        public List<Tween> GetUIActorsFromType(ActingType actingType)
        {
            var tweens = GetTweens();
            // GetTweens returns a fresh list, so filtering it in place affects no other caller.
            tweens.RemoveAll(tween => tween.ActingType != actingType);
            return tweens;
        }

        private List<Tween> GetTweens()
        {
            var tweens = new List<Tween>();
            foreach (var tween in GetComponentsInChildren<Tween>(true))
            {
                if (GetOwnerGroup(tween.transform) == this)
                {
                    tweens.Add(tween);
                }
            }
            return tweens;
        }

        private static TweenGroup GetOwnerGroup(Transform tweenTransform)
        {
            // The walk starts at the tween's own transform, so a TweenGroup on the same object as
            // the tween owns it, even if that group is nested under this one.
            for (var current = tweenTransform; null != current; current = current.parent)
            {
                TweenGroup group;
                if (current.TryGetComponent(out group))
                {
                    return group;
                }
            }
            // Not reached for tweens found under this group, because the upward walk meets this
            // group at the latest.
            return null;
        }
    }
}
