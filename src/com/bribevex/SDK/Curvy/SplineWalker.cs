/*
 * Moves its GameObject along an assigned CurvySpline each frame by advancing a progress value from
 * 0 to 1. Progress becomes a TF either through the spline's arc-length table or directly. Speed is
 * a distance per second, except in SpeedN where it is multiplied by the spline length. FixedTime
 * depends on ReCalcSpeed being called after the spline and WalkTime are set. Reaching the end
 * disables the component and invokes EndAction once.
 */
using System;
using UnityEngine;

namespace com.bribevex.SDK.Curvy
{
    /// <summary>
    /// 沿样条线行走: 每帧按MoveSpeedType把所在物体移到Spline上, 走到终点时调用EndAction
    /// </summary>
    public class SplineWalker : MonoBehaviour
    {
        /// <summary>
        /// Fraction of the walk completed; in uniform mode it is multiplied by Length to get the
        /// distance travelled.
        /// </summary>
        private float _progress;

        public CurvySpline Spline { get; set; }

        /// <summary> 是否匀速: 匀速按弧长前进, 否则按TF前进(控制点稀疏处更快) </summary>
        public bool MoveUniform { get; set; } = true;

        public MoveSpeedType MoveSpeedType { get; set; }

        public float Speed { get; set; }

        /// <summary> FixedTime时走完全程的秒数 </summary>
        public float WalkTime { get; set; }

        /// <summary> 是否让物体朝向行走方向 </summary>
        public bool SetOrientation { get; set; } = true;

        public Action EndAction { get; set; }

        /// <summary>
        /// FixedTime时按样条线长度算出每秒移动的距离
        /// </summary>
        public void ReCalcSpeed()
        {
            if (MoveSpeedType == MoveSpeedType.FixedTime && null != Spline)
            {
                // Example: length 20 and WalkTime 4 give Speed 5 per second; a WalkTime of zero or
                // less makes the next Update reach the end at once.
                Speed = WalkTime > 0f ? Spline.Length / WalkTime : float.MaxValue;
            }
        }

        /// <summary>
        /// 回到起点
        /// </summary>
        public void Reset()
        {
            // Only moves back to the start; after arriving, the component stays disabled until
            // enabled again.
            _progress = 0f;
            Place();
        }

        private void Update()
        {
            if (null == Spline)
            {
                return;
            }
            float length = Spline.Length;
            if (length > 0f)
            {
                // Example: SpeedN with Speed 0.5 on a 10-long spline gives 5 per second, so any
                // spline takes two seconds.
                float distancePerSecond = MoveSpeedType == MoveSpeedType.SpeedN ? Speed * length : Speed;
                _progress = Mathf.Clamp01(_progress + distancePerSecond * Time.deltaTime / length);
            }
            else
            {
                // A spline of zero length finishes on the first frame.
                _progress = 1f;
            }
            Place();
            if (_progress >= 1f)
            {
                Arrive();
            }
        }

        private void Place()
        {
            if (null == Spline)
            {
                return;
            }
            // Uniform mode maps distance through the length table so equal progress steps cover
            // equal arc length.
            float tf = MoveUniform ? Spline.DistanceToTF(_progress * Spline.Length) : _progress;
            transform.position = Spline.Interpolate(tf);
            if (SetOrientation)
            {
                Vector3 tangent = Spline.GetTangent(tf);
                // A near-zero tangent, for example from coincident points, keeps the previous
                // rotation, because LookRotation needs a non-zero direction.
                if (tangent.sqrMagnitude > 1e-8f)
                {
                    transform.rotation = Quaternion.LookRotation(tangent);
                }
            }
        }

        private void Arrive()
        {
            // EndAction is cleared and the component disabled before the call, so the callback can
            // set a new EndAction or re-enable without it being wiped or fired twice.
            Action endAction = EndAction;
            EndAction = null;
            enabled = false;
            if (null != endAction)
            {
                endAction();
            }
        }
    }
}
