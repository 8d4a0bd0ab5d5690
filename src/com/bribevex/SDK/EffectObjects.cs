/*
 * Defines effect objects that drive a list of EffectSegment instances. Play, Tick and Stop on the
 * object forward to every segment, but only while IsValid holds. An object counts as playing while
 * any segment is playing. AnimationEffectObject adds an animation path, which is used for validity
 * and for matching by name. NormalEffectObject adds automatic play and timed replay around a
 * parent transform that the caller must supply through SetTransform. DeepCopy runs the copy
 * constructors, which rebuild the segment list instead of sharing it.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    [System.Serializable]
    public class AnimationEffectObject : EffectObjects
    {
        // 动画路径
        [SerializeField]
        private string _animationResourcePath;
        // 动画名称，根据动画确定播放
        public string AnimationName
        {
            // For example, "Anim/Attack01.anim" gives "Attack01".
            get { return Path.GetFileNameWithoutExtension(_animationResourcePath); }
        }


        // 动画结束时开启特效
        public bool IsAnimationEndPlayEffect = true;
        
        public AnimationEffectObject(){}
        /// <summary>
        /// Chains to the base copy constructor, which supplies the segment list.
        /// </summary>
        protected AnimationEffectObject(AnimationEffectObject old)
            : base(old)
        {
            IsAnimationEndPlayEffect = old.IsAnimationEndPlayEffect;
            _animationResourcePath = old._animationResourcePath;
        }

        public override object ShallowCopy()
        {
            return MemberwiseClone();
        }

        public override object DeepCopy()
        {
            return new AnimationEffectObject(this);
        }

        /// <summary>
        /// Without an animation path, the base Play, Tick and Stop do nothing, and Equals never
        /// matches.
        /// </summary>
        public override bool IsValid()
        {
            return !string.IsNullOrEmpty(_animationResourcePath);
        }

        /// <summary>
        /// This is an overload, not an override of object.Equals. The comparison is exact and
        /// case-sensitive, and name must be non-null once the path check passes.
        /// </summary>
        public bool Equals(string name)
        {
            if (!IsValid())
            {
                return false;
            }
            if (string.IsNullOrEmpty(_animationResourcePath))
            {
                return false;
            }
            return name.Equals(AnimationName);
        }
    }

    [System.Serializable]
    public class EffectObjects : ICopyInterface
    {
        // 视效片段列表
        public List<EffectSegment> EffectSegments = new List<EffectSegment>();

        public EffectObjects()
        {

        }

        /// <summary>
        /// DeepCopy goes through this constructor instead of MemberwiseClone, which would leave
        /// both objects pointing at one EffectSegments list.
        /// </summary>
        protected EffectObjects(EffectObjects old)
        {
            EffectSegments = ContainerUtils.DeepCopyList(old.EffectSegments);
        }

        public virtual object ShallowCopy()
        {
            return MemberwiseClone();
        }

        public virtual object DeepCopy()
        {
            return new EffectObjects(this);
        }

        public virtual void Tick(float deltaTimeInSecond)
        {
            if (!IsValid())
            {
                return;
            }
            for (int i = 0, sz = EffectSegments.Count; i < sz; i++)
            {
                EffectSegments[i].Tick(deltaTimeInSecond);
            }
        }

        public virtual void Play(Transform trans)
        {
            if (!IsValid())
            {
                return;
            }
            for (int i = 0, sz = EffectSegments.Count; i < sz; i++)
            {
                EffectSegments[i].Play(trans);
            }
        }
        
        public virtual void Stop(bool isFadeOut = true)
        {
            if (!IsValid())
            {
                return;
            }
            for (int i = 0, sz = EffectSegments.Count; i < sz; i++)
            {
                EffectSegments[i].Stop(isFadeOut);
            }
        }
        
        public virtual bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Returns false for an empty segment list. It does not check IsValid.
        /// </summary>
        public bool IsPlaying()
        {
            for (int i = 0, sz = EffectSegments.Count; i < sz; i++)
            {
                if (EffectSegments[i].IsPlaying)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Segments are preloaded one after another; each waits for the previous segment's
        /// coroutine step.
        /// </summary>
        public IEnumerator PreloadAsync()
        {
            for (int i = 0, sz = EffectSegments.Count; i < sz; i++)
            {
                yield return EffectSegments[i].PreloadAsync();
            }
        }
        
        public IEnumerator PreloadShowAsync()
        {
            for (int i = 0, sz = EffectSegments.Count; i < sz; i++)
            {
                yield return EffectSegments[i].PreloadShowAsync();
            }
        }
        
        public void PreloadHide()
        {
            for (int i = 0, sz = EffectSegments.Count; i < sz; i++)
            {
                EffectSegments[i].PreloadHide();
            }
        }
    }

    // 默认播放的效果
    [System.Serializable]
    public class NormalEffectObject : EffectObjects
    {
        // 自动播放
        [SerializeField]
        private bool _isPlayAutomatically;

        // 是否循环
        [SerializeField]
        private bool _isLoop;

        // 循环播放的间隔
        [SerializeField]
        private float _loopDelay;

        // 循环的持续时间
        private float _durationTime;

        /// <summary>
        /// Stays null until SetTransform is called. Without it, both automatic play and loop replay
        /// are skipped.
        /// </summary>
        private Transform _parent;

        public NormalEffectObject()
        {

        }

        /// <summary>
        /// _parent and _durationTime are not copied, so a copy starts with no parent and never
        /// replays itself from Tick.
        /// </summary>
        protected NormalEffectObject(NormalEffectObject old)
            : base(old)
        {
            _isPlayAutomatically = old._isPlayAutomatically;
            _isLoop = old._isLoop;
            _loopDelay = old._loopDelay;
        }

        public override object ShallowCopy()
        {
            return MemberwiseClone();
        }

        public override object DeepCopy()
        {
            return new NormalEffectObject(this);
        }

        public void SetTransform(Transform parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// This is a plain method called by NormalEffectComponent.PlayAll, not a Unity message,
        /// because this class is not a MonoBehaviour. It also restarts the loop timer at zero.
        /// </summary>
        public void OnEnable()
        {
            if (_isPlayAutomatically && null != _parent)
            {
                Play(_parent);
            }
            if (_isLoop)
            {
                _durationTime = 0;
            }
        }

        /// <summary>
        /// Example with _loopDelay 2 and ticks of 0.5s: the timer goes 0.5, 1.0, 1.5, 2.0. On the
        /// fifth tick it sees 2.0, replays, resets to 0 and then adds 0.5. Looping is off when
        /// _loopDelay is 0 or less.
        /// </summary>
        public override void Tick(float deltaTimeInSecond)
        {
            base.Tick(deltaTimeInSecond);
            if (_isLoop && _loopDelay > 0)
            {
                if (_durationTime >= _loopDelay)
                {
                    if (null != _parent)
                    {
                        Play(_parent);
                    }
                    _durationTime = 0.0f;
                }
                _durationTime += deltaTimeInSecond;
            }
        }
    }
}
