/*
 * Decelerates uniformly from an initial speed to zero so the distance is covered in the move time.
 */
using com.bribevex.Common;

namespace com.bribevex.SDK.Cameras
{
    /// <summary>
    /// 匀减速运动
    /// </summary>
    public class UniformRetardedMotion : AbsCameraMotionParam
    {
        private float _initialSpeed;//初始速度
        private float _acceleratedSpeed;//加速度的相反数

        public override void Init(float startValue, float endValue, float moveTime)
        {
            base.Init(startValue, endValue, moveTime);
            //t = 2 * v / a;
            //v =  a / t 下式的参考资料是通过加速度的方式得到速度的 但是这里减速的加速度是正的和初速度的方向向反 故初速度加负号
            //1/2 * v * t = s //路程
            _initialSpeed = 2 * Distance / _moveTime;
            // v0 = 2d/t and deceleration v0/t: distance 10 over 2 s gives v0 = 10 and 5 per s^2,
            // so speed reaches zero at t.
            _acceleratedSpeed = _initialSpeed / _moveTime;
            _doTime = 0F;
        }

        public override void Tick(float deltaTime, int excuteCountPerFrame)
        {
            var deltaTimeDetail = MathUtils.SafeDivideFloat(deltaTime, excuteCountPerFrame);
            for (var i = excuteCountPerFrame - 1; i >= 0; --i)
            {
                _doTime += deltaTimeDetail;
                // Uses the speed at the end of each sub-step, since _doTime is advanced first.
                CurrentValue += (_initialSpeed - _doTime * _acceleratedSpeed) * deltaTimeDetail;
            }
        }

    }
}
