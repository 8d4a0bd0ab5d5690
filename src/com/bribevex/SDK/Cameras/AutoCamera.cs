/*
 * Flies a scene camera into a preset camera rig and back. ReplaceCamera must run first: it stores
 * the camera's original parent and pose and parents it under a seat, and from then on LateUpdate
 * eases its local pose toward zero and identity over the move time. Meanwhile this object can
 * follow a target's position, and the camera faces the look-at point. StartToBack reuses the same
 * easing, with the same move time, to return to the original local pose and then releases the
 * camera. ResetCameraToOriginal snaps it back at once.
 */
using UnityEngine;

namespace com.bribevex.SDK.Cameras
{
    /// <summary>
    /// 自动镜头: 镜头预设里的摄像机只是机位, 场景摄像机飞到机位上, 机位跟随目标并看向注视点
    /// </summary>
    public class AutoCamera : MonoBehaviour
    {
        /// <summary>
        /// The original parent and local pose are kept so that both return methods can restore
        /// them.
        /// </summary>
        private Transform _cameraTransform;
        private Transform _originalParent;
        private Vector3 _originalLocalPosition;
        private Quaternion _originalLocalRotation;

        private Transform _seat;
        private Transform _target;
        private Transform _lookAt;
        private bool _isFollowTargetImmediately;
        private bool _isMoveUniform;
        private float _moveTimeInSeconds;
        private float _elapsedTimeInSeconds;
        private float _followTimeInSeconds;
        private float _followedTimeInSeconds;
        private Vector3 _startLocalPosition;
        private Quaternion _startLocalRotation;
        private bool _isBacking;

        /// <summary>
        /// 用camera替换镜头预设中的摄像机
        /// </summary>
        /// <param name="isFollowTargetImmediately">飞向机位的途中是否已跟随目标, 否则到达机位后才跟随</param>
        /// <param name="moveTimeInSeconds">飞到机位的时间</param>
        /// <param name="isMoveUniform">是否匀速飞行, 否则减速到达</param>
        /// <param name="followTimeInSeconds">跟随目标的时间, 小于0一直跟随</param>
        public void ReplaceCamera(Camera camera, Transform target, Transform lookAtTransform, bool isFollowTargetImmediately,
            float moveTimeInSeconds, bool isMoveUniform, float followTimeInSeconds)
        {
            if (null == camera)
            {
                return;
            }
            _cameraTransform = camera.transform;
            _originalParent = _cameraTransform.parent;
            _originalLocalPosition = _cameraTransform.localPosition;
            _originalLocalRotation = _cameraTransform.localRotation;

            // The seat is the first child Camera, inactive ones included. That camera is disabled
            // and only its transform is used; if there is none, or it is the passed camera, this
            // transform is the seat.
            var seatCamera = GetComponentInChildren<Camera>(true);
            if (null != seatCamera && seatCamera != camera)
            {
                seatCamera.enabled = false;
                _seat = seatCamera.transform;
            }
            else
            {
                _seat = transform;
            }

            _target = target;
            _lookAt = lookAtTransform;
            _isFollowTargetImmediately = isFollowTargetImmediately;
            _isMoveUniform = isMoveUniform;
            // A negative move time becomes zero, which makes MoveCamera jump straight to the seat.
            _moveTimeInSeconds = Mathf.Max(0f, moveTimeInSeconds);
            _followTimeInSeconds = followTimeInSeconds;
            _followedTimeInSeconds = 0f;
            _elapsedTimeInSeconds = 0f;
            _isBacking = false;

            if (null != _target)
            {
                // The rig moves to the target before reparenting, so the start pose is measured
                // from the seat at the target.
                transform.position = _target.position;
            }
            // Keeping the world pose leaves the camera where it was. Its local position is then
            // its offset from the seat, which is where the easing starts.
            _cameraTransform.SetParent(_seat, true);
            _startLocalPosition = _cameraTransform.localPosition;
            _startLocalRotation = _cameraTransform.localRotation;
            // With elapsed 0 this leaves the camera at its start pose, unless the move time is
            // zero, in which case it snaps onto the seat.
            MoveCamera(Vector3.zero, Quaternion.identity);
        }

        /// <summary>
        /// 开始飞回原来的位置
        /// </summary>
        public void StartToBack()
        {
            if (null == _cameraTransform)
            {
                return;
            }
            // Reparented with its world pose kept, so the return starts from where the camera is
            // now. Clearing _lookAt lets it rotate to the original rotation.
            _cameraTransform.SetParent(_originalParent, true);
            _startLocalPosition = _cameraTransform.localPosition;
            _startLocalRotation = _cameraTransform.localRotation;
            _elapsedTimeInSeconds = 0f;
            _lookAt = null;
            _isBacking = true;
        }

        /// <summary>
        /// 摄像机立即回到原来的父节点和位置
        /// </summary>
        public void ResetCameraToOriginal()
        {
            if (null == _cameraTransform)
            {
                return;
            }
            // The local position and rotation are overwritten right after, so the world pose isn't
            // kept.
            _cameraTransform.SetParent(_originalParent, false);
            _cameraTransform.localPosition = _originalLocalPosition;
            _cameraTransform.localRotation = _originalLocalRotation;
            _cameraTransform = null;
            _isBacking = false;
        }

        private void LateUpdate()
        {
            if (null == _cameraTransform)
            {
                return;
            }
            if (_isBacking)
            {
                _elapsedTimeInSeconds += Time.deltaTime;
                if (MoveCamera(_originalLocalPosition, _originalLocalRotation))
                {
                    _isBacking = false;
                    // Once the camera arrives it is released, and LateUpdate does nothing more.
                    _cameraTransform = null;
                }
                return;
            }

            bool isArrived = _elapsedTimeInSeconds >= _moveTimeInSeconds;
            // Follows from arrival, or from the start if asked. A negative follow time follows
            // forever; with 2, the rig stops following once the frames spent following add up to 2
            // seconds.
            if ((isArrived || _isFollowTargetImmediately) && null != _target
                && (_followTimeInSeconds < 0f || _followedTimeInSeconds < _followTimeInSeconds))
            {
                transform.position = _target.position;
                _followedTimeInSeconds += Time.deltaTime;
            }
            if (!isArrived)
            {
                // Time advances before the move, so the frame that passes the move time lands
                // exactly on the seat (progress clamps to 1). The camera then stays a child of the
                // seat and moves with the rig.
                _elapsedTimeInSeconds += Time.deltaTime;
                MoveCamera(Vector3.zero, Quaternion.identity);
            }
            if (null != _lookAt)
            {
                _cameraTransform.LookAt(_lookAt);
            }
        }

        private bool MoveCamera(Vector3 toLocalPosition, Quaternion toLocalRotation)
        {
            float progress = _moveTimeInSeconds <= 0f ? 1f : Mathf.Clamp01(_elapsedTimeInSeconds / _moveTimeInSeconds);
            // Ease-out: eased = 1 - (1 - p)²; at p 0.5 it gives 0.75, three quarters of the way at
            // half time.
            float eased = _isMoveUniform ? progress : 1f - (1f - progress) * (1f - progress);
            _cameraTransform.localPosition = Vector3.Lerp(_startLocalPosition, toLocalPosition, eased);
            _cameraTransform.localRotation = Quaternion.Slerp(_startLocalRotation, toLocalRotation, eased);
            // While a look-at point exists, LookAt replaces the slerped rotation.
            if (null != _lookAt)
            {
                _cameraTransform.LookAt(_lookAt);
            }
            // Returns true once the move is complete; only the return path uses the result.
            return progress >= 1f;
        }
    }
}
