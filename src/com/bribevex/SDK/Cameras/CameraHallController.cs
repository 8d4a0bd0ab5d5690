/*
 * Moves a camera along its z axis between fixed stops, each an offset from a default position, in
 * response to swipe input. StartController stores the stops, the current stop and an end callback,
 * then enables the component, which subscribes the swipe handlers, and snaps to the starting stop.
 * OnSwipe drags the camera by the input's horizontal delta. OnSwipeEnd picks the nearest stop,
 * tweens there through MoveCameraTo and reports the index. Every move is gated by CanSwipe, and
 * swiping needs at least two stops.
 */
using System;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.Cameras
{
    public class CameraHallController : MonoBehaviour
    {
        private Vector3 _defaultPosition;
        private float[] _fixedValues;
        private int _currentFixedIndex;
        private Action<int> _swipeEndAction;

        public void StartController(Vector3 defaultPosition, int fixedIndex, float[] fixedValues, Action<int> swipeEndAction)
        {
            enabled = true;
            _defaultPosition = defaultPosition;
            _currentFixedIndex = fixedIndex;
            _fixedValues = fixedValues;
            _swipeEndAction = swipeEndAction;

            // Fields are stored before this check, so with no stops or an out-of-range index the
            // state is kept but the camera is not moved.
            if (fixedValues == null || fixedValues.Length == 0 || fixedIndex < 0 || fixedIndex >= fixedValues.Length)
            {
                return;
            }
            MoveCameraTo(_currentFixedIndex, true);
        }

        private void OnEnable()
        {
            // Subscriptions added here are removed in OnDisable, so only an enabled controller
            // reacts to swipes and listeners do not pile up across enable cycles.
            InputDevice.Instance.OnSwipeBeginSignal.AddListener(OnSwipeBegin);
            InputDevice.Instance.OnSwipeSignal.AddListener(OnSwipe);
            InputDevice.Instance.OnSwipeEndSignal.AddListener(OnSwipeEnd);
        }

        private void OnDisable()
        {
            InputDevice.Instance.OnSwipeBeginSignal.RemoveListener(OnSwipeBegin);
            InputDevice.Instance.OnSwipeSignal.RemoveListener(OnSwipe);
            InputDevice.Instance.OnSwipeEndSignal.RemoveListener(OnSwipeEnd);
        }

        private void OnSwipeBegin()
        {
        }

        private bool CanSwipe
        {
            // Also checked by MoveCameraTo; returning false makes OnSwipe, OnSwipeEnd and
            // MoveCameraTo return before touching the camera.
            get { return false; }
        }

        private void OnSwipe()
        {
            if (_fixedValues == null || _fixedValues.Length <= 1 || !CanSwipe)
            {
                return;
            }

            Vector3 currentPos = GetComponent<Camera>().transform.position;
            var deltaDistance = currentPos.z - _defaultPosition.z;
            // Lets the drag overshoot the first and last stops by half the total span: for stops
            // {0, 10, 20} the half span is 10, so the offset is clamped to -10..30. The first and
            // last entries are treated as the lower and upper bounds.
            var halfDistance = (_fixedValues[_fixedValues.Length - 1] - _fixedValues[0]) * 0.5F;
            var fixedDistance = MathUtils.MinMax(deltaDistance + InputDevice.Instance.DeltaPosition.x * ManagerMediator.ConfigManager.ClientGameConfig.HallCameraSwipeSpeedRate, _fixedValues[0] - halfDistance, _fixedValues[_fixedValues.Length - 1] + halfDistance);
            Vector3 worldPos = new Vector3(currentPos.x, currentPos.y, _defaultPosition.z + fixedDistance);
            GetComponent<Camera>().transform.position = worldPos;
        }

        private void OnSwipeEnd()
        {
            if (_fixedValues == null || _fixedValues.Length <= 1 || !CanSwipe)
            {
                return;
            }
            float distance = GetComponent<Camera>().transform.position.z - _defaultPosition.z;
            //越界，直接取边界值
            //double check，保留下来，防止出现bug
            if (!MathUtils.IsBetweenTwo(distance, _fixedValues[0], _fixedValues[_fixedValues.Length - 1]))
            {
                distance = MathUtils.MinMax(distance, _fixedValues[0], _fixedValues[_fixedValues.Length - 1]);
            }
            //找到合适的间隔
            for (int i = _fixedValues.Length - 2; i >= 0; --i)
            {
                if (MathUtils.IsBetweenTwo(distance, _fixedValues[i], _fixedValues[i + 1]))
                {
                    float checkDis = (_fixedValues[i] + _fixedValues[i + 1]) * 0.5F;
                    _currentFixedIndex = MathUtils.IsBetweenTwo(distance, _fixedValues[i], checkDis) ? i : i + 1;
                }
            }
            
            MoveCameraTo(_currentFixedIndex);
            if (null != _swipeEndAction)
            {
                _swipeEndAction(_currentFixedIndex);
            }
        }

        private void MoveCameraTo(int index, bool immediately = false)
        {
            if (_fixedValues == null || index < 0 || index >= _fixedValues.Length || !CanSwipe)
            {
                return;
            }
            Vector3 currentPos = GetComponent<Camera>().transform.position;
            Vector3 worldPos = new Vector3(currentPos.x, currentPos.y, _defaultPosition.z + _fixedValues[index]);
            if (immediately)
            {
                GetComponent<Camera>().transform.position = worldPos;
                return;
            }
            
            // The tween's stop callback re-enters with immediately set, placing the camera exactly
            // on the stop once the deceleration ends.
            TweenBase.DoPositionActingWithConstantDeceleration(
                GetComponent<Camera>().gameObject,
                           currentPos,
                           worldPos,
                           ManagerMediator.ConfigManager.ClientGameConfig.HallCameraSwipeMoveTime,
                           onStop: (() => { MoveCameraTo(index, true); }));
        }
    }
}
