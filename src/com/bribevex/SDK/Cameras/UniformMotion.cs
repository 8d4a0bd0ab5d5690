/*
 * Moves at constant speed so the value reaches EndValue after the move time.
 */
using com.bribevex.Common;

namespace com.bribevex.SDK.Cameras
{
    /// <summary>
    /// 匀速直线运动
    /// </summary>
    public class UniformMotion : AbsCameraMotionParam
    {
        private float _speed;

        public override void Init(float startValue, float endValue, float moveTime)
        {
            base.Init(startValue, endValue, moveTime);
            // Speed is distance over time: 0 to 10 in 2 s gives 5 per second, applied in equal
            // sub-steps of each frame in Tick.
            _speed = Distance / _moveTime;
            _doTime = 0F;
        }

        public override void Tick(float deltaTime, int excuteCountPerFrame)
        {
            var deltaTimeDetail = MathUtils.SafeDivideFloat(deltaTime, excuteCountPerFrame);
            for (var i = excuteCountPerFrame - 1; i >= 0; --i)
            {
                _doTime += deltaTimeDetail;
                CurrentValue += _speed * deltaTimeDetail;
            }
        }
    }
}
