/*
 * Shakes a transform's local position by adding an offset: _directionStrength scaled by a curve
 * sampled at elapsed time times _speed. Each LateUpdate subtracts the last offset from the current
 * position to recover the base, so other movement of the transform during the frame is kept. Start
 * records the base and begins the shake, Stop puts the transform back on the base, and Load copies
 * settings from another helper.
 */
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 抖动功能脚本
    /// </summary>
    public class TransformShakeHelper : MonoBehaviour
    {
        public bool IsShake;

        /// <summary>
        /// 抖动持续时间 
        /// </summary>
        [SerializeField]
        private float _processTime;

        /// <summary>
        /// 方向以及振幅
        /// </summary>
        [SerializeField]
        private Vector3 _directionStrength;

        /// <summary>
        /// 速度 频率
        /// </summary>
        [SerializeField]
        private float _speed;

        /// <summary>
        /// 曲线 驱动方式，类型
        /// </summary>
        [SerializeField]
        private AnimationCurve _curve;

        /// <summary>
        /// 偏移位置
        /// </summary>
        [SerializeField]
        private Vector3 _shakeOffsetPosition;

        /// <summary>
        /// 不推动时应在的正常位置
        /// </summary>
        [SerializeField]
        private Vector3 _positionWithoutShakeOffset;

        private void Awake()
        {
            // Outside the Game entrance, the shake begins as soon as the component awakes.
            if (ContextEntranceUtils.Entrance == Common.Entrance.Game)
            {
                return;
            }

            Start();
        }

        private void LateUpdate()
        {
            if (!IsShake || _curve == null)
            {
                return;
            }

            // Removing last frame's offset lets movement made by other code survive.
            _positionWithoutShakeOffset = transform.localPosition - _shakeOffsetPosition;
            _processTime += Time.deltaTime;
            // Example: strength (0, 0.2, 0) and a curve value of 0.5 give an offset of (0, 0.1,
            // 0).
            _shakeOffsetPosition = _directionStrength * _curve.Evaluate(_processTime * _speed);
            transform.localPosition = _positionWithoutShakeOffset + _shakeOffsetPosition;
        }

        /// <summary>
        /// Unity also calls a method named Start once, before the component's first update.
        /// </summary>
        public void Start()
        {
            IsShake = true;
            _processTime = 0;
            _shakeOffsetPosition = Vector3.zero;
            _positionWithoutShakeOffset = transform.localPosition;
        }

        public void Stop()
        {
            // Without a curve, LateUpdate never applied an offset, so there is nothing to undo.
            if (!IsShake || _curve == null)
            {
                return;
            }

            IsShake = false;
            transform.localPosition = _positionWithoutShakeOffset;
        }

        public void Load(TransformShakeHelper helper)
        {
            _directionStrength = helper._directionStrength;
            _speed = helper._speed;

            _curve = null;
            if (helper._curve == null)
            {
                return;
            }

            // Building a new curve from the keys keeps the two helpers' curves separate. Elapsed
            // time is not copied.
            _curve = new AnimationCurve(helper._curve.keys)
            {
                preWrapMode = helper._curve.preWrapMode,
                postWrapMode = helper._curve.postWrapMode
            };
        }
    }
}
