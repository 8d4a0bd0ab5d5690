/*
 * Base for one-dimensional motions that carry a value from StartValue to EndValue over a set time.
 * Init fixes the range and duration and resets elapsed time. Subclasses advance CurrentValue in
 * Tick. IsMoveEnd reports when elapsed time has passed the duration.
 */
using System;
using UnityEngine;
using Math = System.Math;

namespace com.bribevex.SDK.Cameras
{
    /// <summary>
    /// 运动参数,参考http://baike.sogou.com/v71982343.htm
    /// </summary>
    public abstract class AbsCameraMotionParam
    {
        public float Distance
        {
            get { return EndValue - StartValue; }
        }

        public float StartValue { get; private set; }
        
        public float EndValue { get; private set; }
        
        public float CurrentValue
        {
            get { return _currentValue; }

            protected set
            {
                _currentValue = value;
                // Clamps only on the EndValue side, in the direction of travel: for 0 to 10 a
                // value of 12 becomes 10, and for 10 to 0 a value of -3 becomes 0.
                _currentValue = Distance < 0.0F ? Math.Max(_currentValue, EndValue) : Math.Min(_currentValue, EndValue);
            }
        }
        private float _currentValue;

        protected float _moveTime;
        protected float _doTime;

        public bool IsMoveEnd
        {
            get { return _doTime > _moveTime; }
        }

        public virtual void Init(float startValue, float endValue, float moveTime)
        {
            StartValue = startValue;
            EndValue = endValue;
            CurrentValue = startValue;
            _moveTime = moveTime;
            _doTime = 0F;
        }

        public virtual void Tick(float deltaTime, int excuteCountPerFrame)
        {
        }
    }

}
