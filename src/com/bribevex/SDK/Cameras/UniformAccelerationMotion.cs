/*
 * Moves from rest with constant acceleration so the distance is covered in the move time.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK.Cameras
{
    /// <summary>
    /// 匀加速运动
    /// </summary>
    public class UniformAccelerationMotion : AbsCameraMotionParam
    {
        //d = v * t + 1/2 * a * t * t
        private float _initialSpeed = 0F;
        private float _acceleratedSpeed;

        public override void Init(float startValue, float endValue, float moveTime)
        {
            base.Init(startValue, endValue, moveTime);
            _initialSpeed = 0F;
            //2s = 2 * v * t a * t * t
            _acceleratedSpeed = 2 * Distance / Mathf.Pow(_moveTime, 2);
            _doTime = 0F;
        }

        public override void Tick(float deltaTime, int excuteCountPerFrame)
        {
            // Each frame's time is split into equal sub-steps; speed is updated before the value,
            // and the base setter clamps any overshoot at EndValue.
            var deltaTimeDetail = MathUtils.SafeDivideFloat(deltaTime, excuteCountPerFrame);
            for (var i = excuteCountPerFrame - 1; i >= 0; --i)
            {
                _doTime += deltaTimeDetail;
                _initialSpeed += _acceleratedSpeed * deltaTimeDetail;
                CurrentValue += _initialSpeed * deltaTimeDetail;
            }
        }

    }
}
