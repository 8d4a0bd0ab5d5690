/*
 * Plays a list of NormalEffectObject templates on this object's transform. Awake hands each
 * template the transform, and Update ticks every template each frame so that looping templates can
 * replay. When a caller asks to keep a busy template running, a deep copy plays instead. The copy
 * lives in _sequencesTemp until it stops playing.
 */
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class NormalEffectComponent : MonoBehaviour
    {
        // 正常播放的效果
        public List<NormalEffectObject> EffectObjects = new List<NormalEffectObject>();

        // 暂时复制出播放到时间轴
        private List<NormalEffectObject> _sequencesTemp = new List<NormalEffectObject>();

        /// <summary>
        /// Has to run before PlayAll or looping. Without a parent, a template's automatic play and
        /// loop replay do nothing.
        /// </summary>
        private void Awake()
        {
            for (int i = 0; i < EffectObjects.Count; i++)
            {
                EffectObjects[i].SetTransform(transform);
            }
        }

        private void Update()
        {
            var deltaTimeInSecond = Time.deltaTime;
            for (int i = 0, sz = EffectObjects.Count; i < sz; i++)
            {
                EffectObjects[i].Tick(deltaTimeInSecond);
            }

            // Iterates backwards so that RemoveAt only shifts entries already visited. Copies that
            // have finished are removed and not ticked.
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

        public void PlayAll()
        {
            for (int i = 0; i < EffectObjects.Count; i++)
            {
                EffectObjects[i].OnEnable();
            }
        }

        /// <summary>
        /// WaitForSeconds uses scaled time, so the delay stretches with Time.timeScale and never
        /// ends while the scale is 0.
        /// </summary>
        public void DelayPlay(float delay, int index = 0)
        {
            StartCoroutine(SynDelayPlay(delay, index));
        }

        IEnumerator SynDelayPlay(float delay, int index)
        {
            yield return new WaitForSeconds(delay);
            Play(index);
        }

        /// <summary>
        /// An index past the end is ignored.
        /// </summary>
        public void Play(int index = 0)
        {
            if (EffectObjects.Count > index)
            {
                EffectObjects[index].Play(transform);
            }
        }

        // 当正在播放时自动复制一份播放
        public void Play(bool retainPlaying, int index = 0)
        {
            // Example: Play(true, 1) while template 1 is running starts a copy and leaves the
            // running template alone. Play(1) or Play(false, 1) restarts template 1 itself.
            if (!retainPlaying)
            {
                Play(index);
                return;
            }
            if (index >= EffectObjects.Count)
            {
                return;
            }
            if (!EffectObjects[index].IsPlaying())
            {
                Play(index);
                return;
            }
            // The copy has no parent, so it does not loop. It plays once and is dropped in Update
            // when it finishes.
            var effectObject = EffectObjects[index].DeepCopy() as NormalEffectObject;
            effectObject.Play(transform);
            _sequencesTemp.Add(effectObject);
        }

        public void Stop(int index)
        {
            if (EffectObjects.Count > index)
            {
                EffectObjects[index].Stop();
            }
        }

        /// <summary>
        /// Stops only the templates. Copies in _sequencesTemp are not stopped here; they keep
        /// ticking until they end.
        /// </summary>
        public void StopAll()
        {
            for (int i = 0, sz = EffectObjects.Count; i < sz; i++)
            {
                EffectObjects[i].Stop();
            }
        }

        public IEnumerator PreloadAsync()
        {
            for (int i = 0, sz = EffectObjects.Count; i < sz; i++)
            {
                yield return EffectObjects[i].PreloadAsync();
            }
        }
    }
}
