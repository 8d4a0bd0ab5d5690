/*
 * Animates a UI element's anchored Y position along Curve, sampled at seconds since StartPlay,
 * while keeping X. IsPlay gates the animation, and disabling the object stops it.
 */
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 插入子弹垂直方向的动画脚本
    /// </summary>
    public class ZhuiJiDropHelper : MonoBehaviour
    {
        /// <setting>是否播放</setting>
        public bool IsPlay;

        /// <setting>插入子弹 速度曲线</setting>
        public AnimationCurve Curve;

        /// <setting> 持续时间 </setting>
        public float LifeTime;

        /// <setting> 播放时间 </setting>
        private float _processTime;

        /// <setting>目标位移组件</setting>
        private RectTransform _rectTransform;

        private void OnDisable()
        {
            // Disabling ends playback, so enabling again does not resume it; StartPlay must be
            // called again.
            Stop();
        }

        /// <summary>
        /// 开启动画
        /// </summary>
        /// <param name="startPosition">开启动画事起始位置</param>
        public void StartPlay(Vector2 startPosition)
        {
            IsPlay = true;
            _processTime = 0;

            // The RectTransform is fetched here, so LateUpdate does nothing before the first
            // StartPlay.
            _rectTransform = GetComponent<RectTransform>();
            _rectTransform.anchoredPosition = startPosition;
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            IsPlay = false;
        }

        private void LateUpdate()
        {
            if (!IsPlay || Curve == null || null == _rectTransform)
            {
                return;
            }

            _processTime += Time.deltaTime;

            // The curve value is the absolute Y, not an offset from startPosition. A value of -40
            // at 0.2 s puts the element at Y -40, whatever Y it started at.
            float offsetValueY = Curve.Evaluate(_processTime);

            _rectTransform.anchoredPosition = new Vector2(_rectTransform.anchoredPosition.x, offsetValueY);
        }
    }
}
