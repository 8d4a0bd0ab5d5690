/*
 * Turns single-touch and two-finger input into per-frame gestures: click, drag or swipe with
 * per-frame delta and velocity, and pinch zoom, each published through strange signals. Update
 * runs the swipe, zoom and raycast ticks first and only then records press-start and click times,
 * so each tick compares against the previous press and click. A short single touch that ends near
 * its start counts as a click and can trigger a PhysicsRaycastHitHelper under the scene camera. A
 * touch held past the same time threshold becomes a drag, and releasing Escape raises
 * OnEscapeSignal.
 */
using UnityEngine;
using com.bribevex.Common;
using System;
using DG.Tweening;
using strange.extensions.signal.impl;
namespace com.bribevex.SDK
{
    [DefaultExecutionOrder(1000)]
    public sealed partial class InputDevice : UnitySingletonPersistent<InputDevice>
    {
        /// <summary>
        /// 滑动开始信号
        /// </summary>
        public Signal OnSwipeBeginSignal = new Signal();

        /// <summary>
        /// 滑动中信号
        /// </summary>
        public Signal OnSwipeSignal = new Signal();

        /// <summary>
        /// 滑动结束信号
        /// </summary>
        public Signal OnSwipeEndSignal = new Signal();

        /// <summary>
        /// 缩放信号
        /// </summary>
        public Signal<float, Vector2> OnZoomSignal = new Signal<float, Vector2>();
        public Signal<bool> MapMoveSignal = new Signal<bool>();
        public Signal<Vector2, TouchPhase> MapTouchMoveSignal = new Signal<Vector2, TouchPhase>();
        public Signal OnEscapeSignal = new Signal();

        /// <summary>
        /// True while the previous frame was a drag. Changes of this flag produce the swipe begin
        /// and end signals.
        /// </summary>
        private bool _lastIsDrag;
        /// <summary>
        /// 按下开始时间
        /// </summary>
        private float _downStartTimeInSeconds;

        /// <summary>
        /// 上一次点击时间
        /// </summary>
        private float _lastClickTimeInSeconds;

        /// <summary>
        /// 滑动量
        /// </summary>
        public Vector2 DeltaPosition { get; private set; }

        /// <summary>
        /// Screen pixels per second measured on the last drag frame; zero when not dragging.
        /// </summary>
        public Vector2 MoveVelocity { get; private set; }
        /// <summary>
        /// 缩放大小
        /// </summary>
        public float dz = 0f;

        private Vector2 oldPos1 = Vector2.zero;
        private Vector2 oldPos2 = Vector2.zero;
        /// <summary>
        /// Midpoint of the two touches, sent with every zoom signal.
        /// </summary>
        private Vector2 center = Vector2.zero;

        #region life
        void Update()
        {
            try
            {
                float deltaTimeInSecond = Time.deltaTime;
                TickSwipe(deltaTimeInSecond);
                TickZoom(deltaTimeInSecond);
                TickPhysicsRaycast(deltaTimeInSecond);

                // Press start and click time are updated after the ticks above, so IsClicked
                // inside TickPhysicsRaycast still sees the previous click. Recording the click
                // first would make the gap zero, fail the MinClickInterval test and block every
                // raycast click.
                var runTimeBySeconds = ManagerMediator.SystemTimeManager.GetCurrentRunTimeBySeconds();
                if (IsDown())
                {
                    _downStartTimeInSeconds = runTimeBySeconds;
                    _lastDownPosition = ScreenPosition();
                }
                // Escape is checked only on frames without a click.
                if (IsClicked())
                {
                    _lastClickTimeInSeconds = runTimeBySeconds;
                }
                else if (IsEscape())
                {
                    OnEscapeSignal.Dispatch();
                }

            }
            catch (Exception e)
            {
                // An exception from any tick or manager is logged and skips the rest of this
                // frame's steps; the next frame runs normally.
                LogManager.LogException(e);
            }
        }
        #endregion

        /// <summary>
        /// 滑动
        /// </summary>
        void TickSwipe(float deltaTimeInSecond)
        {
            // Leaving a drag dispatches the end signal once. Delta and velocity are then held at
            // zero until the next drag.
            if (!IsDrag())
            {
                if (_lastIsDrag)
                {
                    OnSwipeEndSignal.Dispatch();
                }
                _lastIsDrag = false;

                DeltaPosition = Vector2.zero;
                MoveVelocity = Vector2.zero;
                return;
            }

            Vector2 currentPosition = ScreenPosition();
            // On the first drag frame the anchor is set to the current position, so DeltaPosition
            // starts at zero instead of jumping.
            if (!_lastIsDrag)
            {
                _lastPosition = currentPosition;
            }
            DeltaPosition = currentPosition - _lastPosition;
            _lastPosition = currentPosition;
            // Velocity is refreshed only for a positive frame time, which avoids dividing by zero.
            // For example, 12 pixels in 0.016 s gives 750 pixels per second.
            if (deltaTimeInSecond > 0)
            {
                MoveVelocity = DeltaPosition / deltaTimeInSecond;
            }

            // The first drag frame dispatches only begin. Later frames dispatch swipe only when
            // the finger actually moved.
            if (!_lastIsDrag)
            {
                OnSwipeBeginSignal.Dispatch();
            }else if (IsMove())
            {
                OnSwipeSignal.Dispatch();
            }


            _lastIsDrag = true;
        }
        /// <summary>
        /// 缩放
        /// </summary>
        void TickZoom(float deltaTimeInSecond)
        {
            if (Input.touchCount == 1) //捏的过程中，防止单指误触滑动
            {
                dz = 0;
            }
            if (Input.touchCount == 2)
            {
                Vector2 pos1 = Input.GetTouch(0).position;
                Vector2 pos2 = Input.GetTouch(1).position;

                // When both touches ended or both were cancelled, positions and center are
                // refreshed and zoom stops for this frame.
                if ((Input.GetTouch(0).phase == TouchPhase.Ended && Input.GetTouch(1).phase == TouchPhase.Ended) ||
                    (Input.GetTouch(0).phase == TouchPhase.Canceled && Input.GetTouch(1).phase == TouchPhase.Canceled))
                {
                    oldPos1 = pos1;
                    oldPos2 = pos2;
                    //强制重新刷新中点，优化第一次计算中点不准
                    center = (oldPos1 + oldPos2) / 2;
                    dz = 0;
                    return;
                }
                Vector2 tempPos = pos1 - pos2;

                // Subtracting this frame's relative finger movement from the current separation
                // gives the previous frame's separation.
                Vector2 tempPos2 = tempPos - (Input.GetTouch(0).deltaPosition - Input.GetTouch(1).deltaPosition);

                float ss = MathUtils.SafeDivideFloat(tempPos2.magnitude, tempPos.magnitude);
                // dz is ln(current distance / previous distance). Fingers going from 100 to 110
                // pixels apart give ss of about 0.909 and dz of about +0.095; spreading is
                // positive and pinching negative.
                dz = -Mathf.Log(ss);

                oldPos1 = pos1;
                oldPos2 = pos2;

                //计算中点
                center = (oldPos1 + oldPos2) / 2;
            }

            // Zoom is dispatched only for a non-zero dz, so a single finger, which zeroed dz
            // above, never zooms.
            if (MathUtils.IsEqual(dz, 0f))
            {
                return;
            }

            OnZoomSignal.Dispatch(dz, center);
            
        }
        /// <summary>
        /// 射线检测
        /// </summary>
        void TickPhysicsRaycast(float deltaTimeInSecond)
        {
            if (!IsClicked())
            {
                return;
            }

            Ray ray = ManagerMediator.SceneCamera.ScreenPointToRay(ScreenPosition());

            RaycastHit hitInfo;
            // Only the nearest hit is tested. If it lacks the tag, objects behind it are not
            // considered.
            if (!Physics.Raycast(ray, out hitInfo))
            {
                return;
            }

            // ColliderTrigger is the tag PhysicsRaycastHitHelper.EnableTrigger sets, so only
            // enabled helpers pass.
            if (string.Compare(hitInfo.collider.tag, Tag.ColliderTrigger.ToString(), StringComparison.Ordinal) != 0)
            {
                return;
            }
            PhysicsRaycastHitHelper physicsRaycastHitHelper = hitInfo.collider.GetComponent<PhysicsRaycastHitHelper>();
            if (null == physicsRaycastHitHelper)
            {
                return;
            }
            physicsRaycastHitHelper.OnClick();

        }

        /// <summary>
        /// Like the other touch queries, this answers only when exactly one touch exists;
        /// two-finger zoom yields zero or false.
        /// </summary>
        public Vector2 GetPosition()
        {
            if (1 != Input.touchCount) return Vector2.zero;
            return Input.GetTouch(0).position;
        }

        public bool IsPress()
        {
            if (1 != Input.touchCount) return false;
            // Every phase except Canceled counts as pressed, including Ended.
            return Input.GetTouch(0).phase != TouchPhase.Canceled;
        }

        public bool IsDown()
        {
            if (1 != Input.touchCount) return false;
            return Input.GetTouch(0).phase == TouchPhase.Began;
        }

        public bool IsUp()
        {
            if (1 != Input.touchCount) return false;
            return Input.GetTouch(0).phase == TouchPhase.Ended;
        }

        /// <summary>
        /// A click is a release more than MinClickInterval after the last click and less than
        /// ClickSwipeTimeSensitivity after the press, close to the press point.
        /// </summary>
        public bool IsClicked()
        {
            var runTimeBySeconds = ManagerMediator.SystemTimeManager.GetCurrentRunTimeBySeconds();
            if (!IsUp()
                || runTimeBySeconds - _lastClickTimeInSeconds <= ManagerMediator.ConfigManager.ClientConfig.MinClickInterval
                || runTimeBySeconds - _downStartTimeInSeconds >= ManagerMediator.ConfigManager.ClientConfig.ClickSwipeTimeSensitivity
                )
            {
                return false;
            }
            var distance = ScreenPosition() - _lastDownPosition;
            // The squared distance is compared, so the configured value is in squared pixels;
            // moving 3 by 4 pixels gives 25.
            return distance.sqrMagnitude < ManagerMediator.ConfigManager.ClientConfig.ClickSwipeDistanceSensitivity;
        }

        public bool IsZoom()
        {
            return 2 == Input.touchCount;
        }

        public bool IsDrag()
        {
            // Uses the same time threshold as IsClicked. A touch held at least that long becomes a
            // drag, and a shorter one can only be a click.
            return IsPress() 
                && ManagerMediator.SystemTimeManager.GetCurrentRunTimeBySeconds() - _downStartTimeInSeconds >= ManagerMediator.ConfigManager.ClientConfig.ClickSwipeTimeSensitivity 
                && !IsZoom();
        }

        public bool IsMove()
        {
            return IsDrag() && !VectorHelper.IsEqual(DeltaPosition, Vector2.zero);
        }

        /// <summary>
        /// True on the frame the Escape key is released.
        /// </summary>
        public bool IsEscape()
        {
            return Input.GetKeyUp(KeyCode.Escape);
        }

        public Vector2 ScreenPosition()
        {
            if (Input.touchCount != 1)
            {
                return Vector2.zero;
            }
            return Input.GetTouch(0).position;
        }

        public Vector2 GUIPosition()
        {
            return UIUtils.ScreenToGUIPoint(ScreenPosition());
        }

        private enum MOUSE_BUTTON
        {
            Left = 0,
            Right = 1,
            Mid = 2
        }
    }
}
