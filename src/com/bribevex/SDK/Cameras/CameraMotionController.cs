/*
 * Keeps value motions keyed by an integer id. Init creates each motion from the
 * MotionType-to-class table the first time it sees the id, and re-initialises it on later calls.
 * Tick advances every unfinished motion. The getters read a motion's end or current value.
 * IsAllMoveEnd reports whether every registered motion has finished, and is true when none exist.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;

namespace com.bribevex.SDK.Cameras
{
    public class CameraMotionController
    {
        private readonly Dictionary<int, AbsCameraMotionParam> _cameraMotionParams = new Dictionary<int, AbsCameraMotionParam>();

        private static readonly IDictionary<MotionType, Type> s_TypeDict = new Dictionary<MotionType, Type>
        {
            {MotionType.Uniform, typeof (UniformMotion)},
            {MotionType.UniformRetarded, typeof (UniformRetardedMotion)},
            {MotionType.UniformAcceleration, typeof (UniformAccelerationMotion)}
        };

        public bool IsAllMoveEnd
        {
            get
            {
                foreach (var param in _cameraMotionParams.Values)
                {
                    if (!param.IsMoveEnd)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void Init(MotionType motionType, int motionId, float startValue, float endValue, float moveTime)
        {
            // An existing id keeps the class it was created with; a later call with another
            // MotionType only re-runs Init on that instance.
            if (!_cameraMotionParams.ContainsKey(motionId))
            {
                Type type;
                if (!s_TypeDict.TryGetValue(motionType, out type))
                {
                     LogManager.LogError(motionType, "未定义");
                }
                var motionParam = (AbsCameraMotionParam) ReflectionUtils.New(type);
                _cameraMotionParams.Add(motionId, motionParam);
            }
            _cameraMotionParams[motionId].Init(startValue, endValue, moveTime);
        }

        public float GetEndValue(int motionId)
        {
            AbsCameraMotionParam param;
            if (_cameraMotionParams.TryGetValue(motionId, out param))
            {
                return param.EndValue;
            }
            LogManager.LogError("该运动类型未注册", motionId);
            // An unregistered id is logged and answered with -1, as in GetCurrentValue.
            return -1F;
        }

        public float GetCurrentValue(int motionId)
        {
            AbsCameraMotionParam param;
            if (_cameraMotionParams.TryGetValue(motionId, out param))
            {
                return param.CurrentValue;
            }
            LogManager.LogError("该运动类型未注册", motionId);
            return -1F;
        }

         public void Tick(float deltaTime, int excuteCountPerFrame)
        {
            foreach (var pair in _cameraMotionParams)
            {
                // Finished motions are skipped, so their CurrentValue stays fixed until Init
                // restarts them.
                if (!pair.Value.IsMoveEnd)
                {
                    pair.Value.Tick(deltaTime, excuteCountPerFrame);
                }
            }
        }
    }
}
