/*
 * Holds and advances one pending rotation of whatever transform is passed to TickTurnRotation each
 * frame. Three modes are checked in priority order: follow a TargetTransform with LookAt, hold
 * TargetRotation, or lerp from FromRotation to ToRotation over the turning time. Callers configure
 * the fields after Reset and then enable IsNeedRotate. Setting IsNeedRotate to true caches the
 * reciprocal of whatever turning time is stored at that moment. Only the lerp mode ends by itself,
 * and the follow mode also ends when the target is deactivated.
 */
using UnityEngine;

namespace com.bribevex.SDK
{
    public class RotateInfo
    {
        /// <summary>
        /// When true, the final snap keeps the transform's own x and z euler angles and takes only
        /// y from ToRotation.
        /// </summary>
        private readonly bool                       _isOnlyRotateY;
        private bool                                _isNeedRotate;
        public bool                                 IsKeepRotation;
        private float                               _turningTimeInSeconds;
        private float                               _turningProcessedTimeInSeconds;
        public Quaternion                           FromRotation;
        public Quaternion                           ToRotation;
        public Transform                            TargetTransform;
        public Quaternion                           TargetRotation;
        /// <summary>
        /// Cached reciprocal of the turning time, so each tick multiplies instead of divides. It is
        /// recomputed only when IsNeedRotate is set to true.
        /// </summary>
        private float                               _totalTimeInSecondsRatio; 

        public RotateInfo(bool isOnlyRotateY)
        {
            _isOnlyRotateY = isOnlyRotateY;
        }

        public bool IsNeedRotate
        {
            get
            {
                return _isNeedRotate;
            }
            set
            {
                _isNeedRotate = value;
                if (_isNeedRotate)
                {
                    this._totalTimeInSecondsRatio = Common.MathUtils.SafeDivideFloat(1.0f, this._turningTimeInSeconds);
                }
            }
        }

        public float TurningTimeInSeconds
        {
            set
            {
                _turningTimeInSeconds = value;
                // A new turning time also restarts the elapsed time, so the next lerp begins again
                // at FromRotation.
                _turningProcessedTimeInSeconds = 0.0f;
            }
        }

        #region Core Function

        public void TickTurnRotation(Transform transform, float deltaTimeInSecond)
        {
            if (null == transform)
            {
                return;
            }

            if (!IsNeedRotate)
            {
                return;
            }

            if (null != TargetTransform)
            {
                // If the followed object is deactivated, the transform falls back to FromRotation
                // and rotation stops. After Reset, FromRotation is Global.s_ZeroRotation unless it
                // has been reassigned.
                if (!TargetTransform.gameObject.activeSelf)
                {
                    transform.rotation = FromRotation;
                    this.IsNeedRotate = false;
                    return;
                }

                // Follow mode re-aims every tick and never finishes by itself.
                transform.LookAt(TargetTransform, Vector3.up);
                return;
            }

            if (this.IsKeepRotation)
            {
                // Keep mode reapplies the same rotation every tick until IsNeedRotate is cleared.
                transform.rotation = this.TargetRotation;
                return;
            }

            _turningProcessedTimeInSeconds += deltaTimeInSecond;
            // Example: with a turning time of 0.5 s the reciprocal is 2, so 0.2 s elapsed gives a
            // ratio of 0.4, and 0.6 s is clamped to 1. A turning time of zero or less jumps
            // straight to 1.
            float ratio = _turningTimeInSeconds <= 0.0f ? 1.0f : System.Math.Min(_turningProcessedTimeInSeconds * _totalTimeInSecondsRatio, 1.0f);
            if (ratio >= 1.0f)
            {
                // Captured before the rotation is overwritten so its x and z can be restored in
                // Y-only mode.
                Vector3 originalEuler = transform.eulerAngles;
                transform.rotation = ToRotation;
                if (_isOnlyRotateY)
                {
                    transform.eulerAngles = new Vector3(originalEuler.x, transform.eulerAngles.y, originalEuler.z);
                }
                IsNeedRotate = false;
            }
            else
            {
                transform.rotation = Quaternion.Lerp(FromRotation, ToRotation, ratio);

                // Exact equality check, so the lerp can also end early if it lands precisely on
                // the goal.
                if (transform.rotation.Equals(ToRotation))
                {
                    IsNeedRotate = false;
                }
            }
        }

        public void Reset()
        {
            IsNeedRotate = false;
            IsKeepRotation = false;
            TurningTimeInSeconds = 0.0f;
            FromRotation = Common.Global.s_ZeroRotation;
            ToRotation = Common.Global.s_ZeroRotation;
            TargetTransform = null;
            TargetRotation = Common.Global.s_ZeroRotation;
        }

        #endregion
    }
}
