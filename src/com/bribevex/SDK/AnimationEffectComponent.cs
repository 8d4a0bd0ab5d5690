/*
 * Plays named animation effects on this object's transform. The serialized _effectObjects list
 * holds the templates. _sequencesTemp holds the instances that are playing now. PlayEffect looks
 * up a template by animation name, copies it if the template is already busy, starts it and adds
 * it to _sequencesTemp. Update then ticks each instance and drops it once it stops playing.
 * Disabling the component stops and forgets every instance. The Preload methods walk the templates
 * as coroutines, either all of them or only those whose animation type is in a given set.
 */
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class AnimationEffectComponent : MonoBehaviour
    {
        // 动画效果
        [SerializeField]
        private List<AnimationEffectObject> _effectObjects = new List<AnimationEffectObject>();

        // 播放中的动作
        private List<AnimationEffectObject> _sequencesTemp = new List<AnimationEffectObject>();
       
        private void OnDisable()
        {
            StopAll();
        }

        /// <summary>
        /// Walks backwards so that RemoveAt(i) only shifts entries that have already been visited.
        /// A finished instance is dropped before it is ticked, so one that reports not playing gets
        /// no further Tick.
        /// </summary>
        private void Update()
        {
            var deltaTimeInSecond = Time.deltaTime;
            for (var i = _sequencesTemp.Count - 1; i >= 0; i--)
            {
                if (!_sequencesTemp[i].IsPlaying())
                {
                    _sequencesTemp.RemoveAt(i);
                    continue;
                }
                _sequencesTemp[i].Tick(deltaTimeInSecond);
            }
        }

        /// <summary>
        /// With a null array every template is preloaded in list order. Otherwise only templates
        /// whose animation type, taken from AnimationName through AnimationUtils.GetAnimationType,
        /// equals some entry in animationIds are preloaded. The break stops a template listed under
        /// two matching ids from being preloaded twice.
        /// </summary>
        public IEnumerator PreloadAsync(AnimationId[] animationIds = null)
        {
            for (int i = 0, sz = _effectObjects.Count; i < sz; i++)
            {
                if (animationIds == null)
                {
                    yield return _effectObjects[i].PreloadAsync();
                    continue;
                }
                for (int j = 0; j < animationIds.Length; j++)
                {
                    if (animationIds[j] == AnimationUtils.GetAnimationType(this._effectObjects[i].AnimationName))
                    {
                        yield return _effectObjects[i].PreloadAsync();
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Unlike PreloadAsync there is no null branch here, so animationIds must be a non-null
        /// array (an empty one preloads nothing).
        /// </summary>
        public IEnumerator PreloadShowEffectsAsync(AnimationId[] animationIds)
        {
            for (int i = 0, sz = _effectObjects.Count; i < sz; i++)
            {
                for (int j = 0; j < animationIds.Length; j++)
                {
                    if (animationIds[j] == AnimationUtils.GetAnimationType(this._effectObjects[i].AnimationName))
                    {
                        yield return _effectObjects[i].PreloadShowAsync();
                        break;
                    }
                }
            }
        }
        
        

        public void PreloadHideEffects()
        {
            for (int i = 0, sz = _effectObjects.Count; i < sz; i++)
            {
                _effectObjects[i].PreloadHide();
            }
        }

        /// <summary>
        /// Returns false when no template has this animation name. speedRate is not read.
        /// effectName must be non-null whenever a valid template exists, because the match calls
        /// effectName.Equals.
        /// </summary>
        public bool PlayEffect(string effectName, float speedRate = 1.0f)
        {
            var effectObject = GetNewEffectObject(effectName);
            if (effectObject == null)
            {
                return false;
            }
            effectObject.Play(transform);
            return true;
        }

        /// <summary>
        /// Only the first playing instance with this name whose IsAnimationEndPlayEffect is true
        /// gets stopped. Instances with that flag false are skipped, and so are any later
        /// duplicates.
        /// </summary>
        public void StopEffect(string effectName, bool isFadeOut = true)
        {
            if (string.IsNullOrEmpty(effectName))
            {
                return;
            }
            for (int i = 0, sz = _sequencesTemp.Count; i < sz; i++)
            {
                if (!_sequencesTemp[i].IsAnimationEndPlayEffect || !_sequencesTemp[i].Equals(effectName))
                {
                    continue;
                }
                _sequencesTemp[i].Stop(isFadeOut);
                break;
            }
        }
        /// <summary>
        /// Stops every instance, newest first, and then empties the list. After this, Update ticks
        /// nothing until PlayEffect is called again.
        /// </summary>
        public void StopAll(bool isFadeOut = true)
        {
            for (var i = _sequencesTemp.Count - 1; i >= 0; i--)
            {
                _sequencesTemp[i].Stop(isFadeOut);
            }
            _sequencesTemp.Clear();
        }

        /// <summary>
        /// The loop does not break, so when several templates share a name the last one in the list
        /// wins. Null entries are skipped.
        /// </summary>
        private AnimationEffectObject GetNewEffectObject(string effectName)
        {
            AnimationEffectObject effectObject = null;
            for (int i = 0, sz = _effectObjects.Count; i < sz; i++)
            {
                if (_effectObjects[i] != null && _effectObjects[i].Equals(effectName))
                {
                    effectObject = _effectObjects[i];
                }
            }
            if (effectObject == null)
            {
                return null;
            }
            // A busy template is deep-copied so that the running instance keeps its own segment
            // state. An idle template is reused directly. In both cases the result goes into
            // _sequencesTemp.
            if (effectObject.IsPlaying())
            {
                effectObject = effectObject.DeepCopy() as AnimationEffectObject;
            }
            _sequencesTemp.Add(effectObject);
            return effectObject;
        }
    }
}
