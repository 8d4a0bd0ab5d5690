/*
 * Defines the camera motion-state base class, its event payload and the attacker close-up state. A
 * state receives its event in Enter. Subclasses cast the event to their own type in OnEnter and
 * set up numbered CameraMotionController channels, and Tick reads those channels each frame to
 * place and aim the camera. Exiting invokes the event's OnExit callback. The helper passed to the
 * constructor is kept as Context, so a finished state can call StopCameraMotionState on it.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace com.bribevex.SDK.Cameras
{
    public class ICameraMotionStateEvent
    {
        /// <summary>
        /// Read on every access, so a state moves whichever camera is ManagerMediator.SceneCamera
        /// at that moment.
        /// </summary>
        public Transform CameraTransform
        {
            get { return ManagerMediator.SceneCamera.transform; }
        }

        /// <summary>
        /// Always 0. It is forwarded as the second argument of CameraMotionController.Tick.
        /// </summary>
        public int ExcuteCountPerFrame
        {
            get { return 0; }
        }

        /// <summary>
        /// Run once by AbsCameraMotionState.OnExit. When it is null, exiting runs no callback.
        /// </summary>
        public Action OnExit { get; set; }
    }

    public abstract class AbsCameraMotionState
    {
        protected ICameraMotionStateEvent StateChangeEvent;

        protected readonly CameraMonoBehaviourHelper Context;

        

        public abstract void Tick(float deltaTime);

        protected AbsCameraMotionState(CameraMonoBehaviourHelper context)
        {
            this.Context = context;
        }

        public void Enter(ICameraMotionStateEvent changeEvent)
        {
            // Stored before OnEnter, so subclasses can read it there. It may be null.
            StateChangeEvent = changeEvent;
            OnEnter();
        }

        public virtual void OnExit()
        {
            // No state here overrides this, so every exit runs the callback when one is set.
            if (StateChangeEvent != null && StateChangeEvent.OnExit != null)
            {
                StateChangeEvent.OnExit();
            }
        }

        protected virtual void OnEnter()
        {

        }
    }

    /// <summary>
    /// MoveTimes needs at least four entries, one duration for each of channels 0 to 3.
    /// </summary>
    public class AttacterTeXieStateEvent : ICameraMotionStateEvent
    {
        public Vector3 CameraBornLookAtPoint;
        public Transform AttackerTransform;
        public float[] MoveTimes;
        public float EndLookAtDistance;
    }
    public class AttacterTeXieState : AbsCameraMotionState
    {
        private AttacterTeXieStateEvent ChangeEvent;

        private readonly CameraMotionController _motionController = new CameraMotionController();
        public AttacterTeXieState(CameraMonoBehaviourHelper context) : base(context)
        {

        }

        protected override void OnEnter()
        {
            // Any other event type, or null, leaves the controller unset and ChangeEvent null.
            ChangeEvent = StateChangeEvent as AttacterTeXieStateEvent;
            if (ChangeEvent == null)
                return;

            // The end point lies EndLookAtDistance ahead of the attacker. Channels 0 and 2 end at
            // its height and horizontal radius, and channel 1 ends at the attacker's yaw, so the
            // camera swings to that spot in front of the attacker.
            Vector3 posLookAt = ChangeEvent.AttackerTransform.position +
                                ChangeEvent.AttackerTransform.forward*ChangeEvent.EndLookAtDistance;
            _motionController.Init(MotionType.UniformRetarded, 0,
                ChangeEvent.CameraTransform.position.y, posLookAt.y,
                ChangeEvent.MoveTimes[0]);

            // startY is the yaw from the attacker toward the camera, so channel 1 starts where the
            // camera already sits. DeltaAngle takes the shorter way round: with a start of 350 and
            // an attacker yaw of 10 it gives 20, so endY is 370 rather than 10.
            float startY = Quaternion.LookRotation(ChangeEvent.CameraTransform.position - ChangeEvent.AttackerTransform.position).eulerAngles.y;
            float endY = ChangeEvent.AttackerTransform.eulerAngles.y;

            endY = startY + Mathf.DeltaAngle(startY, endY);
            _motionController.Init(MotionType.UniformRetarded, 1,
                startY, endY,
                ChangeEvent.MoveTimes[1]);

            // Heights are zeroed so that channel 2 measures only ground-plane radius, leaving
            // height to channel 0.
            Vector3 vecCameraPos = ChangeEvent.CameraTransform.position - ChangeEvent.AttackerTransform.position;
            vecCameraPos.y = 0;
            float distFromCameraToAttacter = vecCameraPos.magnitude;
            Vector3 vecEndLookAtPos = posLookAt - ChangeEvent.AttackerTransform.position;
            vecEndLookAtPos.y = 0;
            float distFromEndLookAtPosToAttacter = vecEndLookAtPos.magnitude;
            
            _motionController.Init(MotionType.UniformRetarded, 2,
               distFromCameraToAttacter, distFromEndLookAtPosToAttacter,
                ChangeEvent.MoveTimes[2]);

            // Channel 3 blends the look target from 0 to 1 over MoveTimes[3].
            _motionController.Init(MotionType.UniformRetarded, 3,
                0.0f, 1.0f,
                ChangeEvent.MoveTimes[3]);
        }

        public override void Tick(float deltaTime)
        {
            // The state stops itself once all channels finish, leaving the camera at its last
            // pose.
            if (_motionController.IsAllMoveEnd)
            {
                Context.StopCameraMotionState();
                return;
            }

            _motionController.Tick(deltaTime, ChangeEvent.ExcuteCountPerFrame);

            //获取当前位移
            float currentCameraPositionY = _motionController.GetCurrentValue(0);

            //旋转角度
            float currentCameraRotatingAngle = _motionController.GetCurrentValue(1);

           

            Vector3 vecRotating = new Vector3(0, currentCameraRotatingAngle, 0);
            //受击者到镜头的水平位置
            float currentCameraToAttacterPoint = _motionController.GetCurrentValue(2);
            // The yaw rotates Vector3.forward, which is scaled by the radius and added to the
            // attacker position to give x and z. Height comes straight from channel 0.
            Vector3 posCameraToAttacterPoint = ChangeEvent.AttackerTransform.position + Quaternion.Euler(vecRotating)*Vector3.forward* currentCameraToAttacterPoint;

            //镜头位置
            ChangeEvent.CameraTransform.position = new Vector3
            {
                x = posCameraToAttacterPoint.x,
                y = currentCameraPositionY,
                z = posCameraToAttacterPoint.z
            };

            //镜头朝向
            float currentLookAtFactor = _motionController.GetCurrentValue(3);
            // The look target moves from CameraBornLookAtPoint toward the attacker as the factor
            // goes from 0 to 1.
            Vector3 posLookAt = Vector3.Lerp(ChangeEvent.CameraBornLookAtPoint, ChangeEvent.AttackerTransform.position, currentLookAtFactor);
            ChangeEvent.CameraTransform.LookAt(posLookAt);
        }
    }
}
