/*
 * Image that steps through SpriteFrames on an InvokeRepeating timer, calling UpdateFrame every
 * _tickTime seconds. Enabling in play mode rewinds and starts playback from StartIndex, and
 * disabling stops it. Unless Loop is set, playback ends after the last frame and fires StopEvent;
 * with Loop set, the frame index wraps to 0.
 */
using com.bribevex.Common;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    [AddComponentMenu("自定义/UI/序列帧图")]
    public class UISpriteAnimation : Image
    {
        public List<Sprite> SpriteFrames = new List<Sprite>();

        public float FPS = 5f;
        public bool Loop = false;

        /// <summary>
        /// 动画第一帧数
        /// </summary>
        public int StartIndex = 0;

        private int _currentFrame = 0;
        private float _tickTime = 0f;
        private bool _isPlaying = false;

        public UnityEvent StopEvent = new UnityEvent();

        protected override void Awake()
        {
            base.Awake();
            // Tick interval from FPS, 0.2 s at the default 5; ResetTickTime can later replace it.
            _tickTime = 1f / FPS;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!Application.isPlaying)
            {
                return;
            }

            Rewind();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (!Application.isPlaying)
            {
                //编辑器模式下 通过新窗口打开会被Disable 此时不应隐藏或停止动画
                return;
            }
            CancelInvoke();
            Stop();
        }

        /// <summary>
        /// Only clears the flag: the repeating invoke keeps firing, but UpdateFrame ignores it
        /// until Resume, which continues from the same frame.
        /// </summary>
        public void Pause()
        {
            _isPlaying = false;
        }

        public void Resume()
        {
            if (!_isPlaying)
            {
                _isPlaying = true;
            }
        }

        public void Stop()
        {
            _isPlaying = false;
            CancelInvoke();
            StopEvent.Invoke();
            // SetSprite rejects -1, so the last shown frame stays on screen.
            SetSprite(-1);
        }

        public void Rewind()
        {
            _currentFrame = 0;
            SetSprite(_currentFrame);
            // Frame 0 is shown at once, then Play restarts counting from StartIndex.
            Play();
        }

        public void ResetTickTime(float timeInSeconds)
        {
            if (timeInSeconds <= 0
                || SpriteFrames.Count <= 0)
            {
                return;
            }
            // Spreads a total duration over all frames: 2 s over 10 frames gives 0.2 s per frame,
            // and playback restarts from StartIndex.
            _tickTime = timeInSeconds / SpriteFrames.Count;
            Play();
        }

        private void Play()
        {
            if (null == SpriteFrames || SpriteFrames.Count <= 0)
            {
                return;
            }
            _isPlaying = true;
            _currentFrame = StartIndex;

            CancelInvoke();
            InvokeRepeating("UpdateFrame", 0.0f, _tickTime);
        }

        private void PlayReverse()
        {
            if (null == SpriteFrames || SpriteFrames.Count <= 0)
            {
                return;
            }
            _isPlaying = true;
            _currentFrame = SpriteFrames.Count;

            CancelInvoke();
        }

        private void UpdateFrame()
        {
            if (!_isPlaying)
            {
                return;
            }

            // An empty frame list deactivates the whole game object.
            if (SpriteFrames.Count == 0)
            {
                GameObjectHelper.SetActiveSilent(gameObject, false);
                return;
            }

            // With 4 frames and Loop off, frames 0..3 are shown and the call that finds index 4
            // stops playback; with Loop on, the modulo below turns 4 into 0.
            if (_currentFrame < 0 || _currentFrame >= SpriteFrames.Count)
            {
                if (!Loop)
                {
                    Stop();
                    return;
                }
            }

            _currentFrame = _currentFrame % SpriteFrames.Count;
            SetSprite(_currentFrame++);
        }

        private void SetSprite(int idx)
        {
            if (idx < 0
                || idx >= SpriteFrames.Count
                || null == SpriteFrames[idx])
            {
                return;
            }
            sprite = SpriteFrames[idx];
        }
    }
}
