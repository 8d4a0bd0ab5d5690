/*
 * Holds the big-entrance, bullet-fly and defender close-up camera states, each with its own event
 * type. BigEntranceState orbits the camera from where it is, around the attacker, to the default
 * camera pose from ManagerMediator.DynamicSceneManager. It caps the look angles by that pose and
 * sets the camera to it when done. DefenderTeXieState's Tick uses the same channel layout around
 * the attack target, plus a field-of-view channel. BulletFlyState only stores its event.
 */
using DG.Tweening;
using UnityEngine;

namespace com.bribevex.SDK.Cameras 
{
    public class BigEntranceStateEvent : ICameraMotionStateEvent
    {
        public Transform AttackerTransform;
        public float[] MoveTimes;

        /// <summary>
        /// Defaults to the world origin. The look target blends from the attacker toward this
        /// point.
        /// </summary>
        public Vector3 CameraBornLookAtPoint = Vector3.zero;
    }

    public class BigEntranceState : AbsCameraMotionState
    {

        /// <summary>
        /// Read on entry. It is the orbit's end point, the cap for the look angles, and the pose
        /// loaded onto the camera when the motion ends.
        /// </summary>
        private TransformHelper.TransformData _cameraDefaultData;

        private BigEntranceStateEvent ChangeEvent;
        private readonly CameraMotionController _motionController = new CameraMotionController();
        public BigEntranceState(CameraMonoBehaviourHelper context): base(context)
        {

        }

        protected override void OnEnter()
        {
            ChangeEvent = StateChangeEvent as BigEntranceStateEvent;
            if (ChangeEvent == null)
                return;

            _cameraDefaultData = ManagerMediator.DynamicSceneManager.GetCameraDefaultData();

            // Channels 0 and 2 end at this position's height and horizontal distance from the
            // attacker. Channel 1 ends at the yaw toward it, so the orbit finishes on the default
            // pose.
            Vector3 posLookAt = ManagerMediator.DynamicSceneManager.GetCameraDefaultData().Position;
            _motionController.Init(MotionType.UniformRetarded, 0,
                ChangeEvent.CameraTransform.position.y, posLookAt.y,
                ChangeEvent.MoveTimes[0]);

            float startY = Quaternion.LookRotation(ChangeEvent.CameraTransform.position - ChangeEvent.AttackerTransform.position).eulerAngles.y;
            // Moves startY from 0..360 into -180..180, so 300 becomes -60. With an end yaw of 20,
            // DeltaAngle(-60, 20) is 80, so endY is 20 and the turn takes the shorter way.
            startY = (startY >= 180) ? (startY - 360) : startY;
            float endY = Quaternion.LookRotation(posLookAt - ChangeEvent.AttackerTransform.position).eulerAngles.y;
            endY = startY + Mathf.DeltaAngle(startY, endY);
            _motionController.Init(MotionType.UniformRetarded, 1,
                startY, endY,
                ChangeEvent.MoveTimes[1]);

            Vector3 vecCameraPos = ChangeEvent.CameraTransform.position - ChangeEvent.AttackerTransform.position;
            vecCameraPos.y = 0;
            Vector3 vecEndLookAtPos = posLookAt - ChangeEvent.AttackerTransform.position;
            vecEndLookAtPos.y = 0;
            float distFromCameraToAttacter = vecCameraPos.magnitude;
            float distFromEndLookAtPosToAttacter = vecEndLookAtPos.magnitude;

            _motionController.Init(MotionType.UniformRetarded, 2,
                distFromCameraToAttacter, distFromEndLookAtPosToAttacter,
                ChangeEvent.MoveTimes[2]);

            _motionController.Init(MotionType.UniformRetarded, 3,
                0.0f, 1.0f,
                ChangeEvent.MoveTimes[3]);
        }

        public override void Tick(float deltaTime)
        {
            if (_motionController.IsAllMoveEnd)
            {
                // Loading the default pose before stopping makes the camera end exactly on it.
                _cameraDefaultData.Load(ChangeEvent.CameraTransform);
                Context.StopCameraMotionState();
                return;
            }

            _motionController.Tick(Time.deltaTime, ChangeEvent.ExcuteCountPerFrame);
            
            //获取当前位移
            float currentCameraPositionY = _motionController.GetCurrentValue(0);

            //旋转角度
            float currentCameraRotatingAngle = _motionController.GetCurrentValue(1);

            Vector3 vecRotating = new Vector3(0, currentCameraRotatingAngle, 0);
            //受击者到镜头的水平位置
            float currentCameraToAttacterPoint = _motionController.GetCurrentValue(2);
            Vector3 posCameraToAttacterPoint = ChangeEvent.AttackerTransform.position + Quaternion.Euler(vecRotating) * Vector3.forward * currentCameraToAttacterPoint;

            //镜头位置
            ChangeEvent.CameraTransform.position = new Vector3
            {
                x = posCameraToAttacterPoint.x,
                y = currentCameraPositionY,
                z = posCameraToAttacterPoint.z
            };

            //镜头朝向
            float currentLookAtFactor = _motionController.GetCurrentValue(3);
            // The blend runs from the attacker toward CameraBornLookAtPoint, the reverse of
            // AttacterTeXieState.
            Vector3 posLookAt = Vector3.Lerp(ChangeEvent.AttackerTransform.position, ChangeEvent.CameraBornLookAtPoint, currentLookAtFactor);

            // Gives the angles that would face posLookAt. Only upper caps are applied: x and y are
            // cut to the default pose's Rotation x and y, so a computed 40 against a cap of 30
            // becomes 30.
            Vector3 lookEuler = TransformHelper.GetLookAtEuler(ChangeEvent.CameraTransform, posLookAt);
            if (lookEuler.x > _cameraDefaultData.Rotation.x)
            {
                lookEuler.x = _cameraDefaultData.Rotation.x;
            }

            if (lookEuler.y > _cameraDefaultData.Rotation.y)
            {
                lookEuler.y = _cameraDefaultData.Rotation.y;
            }

            // Written as local angles, where the other states use the world-space LookAt.
            ChangeEvent.CameraTransform.localEulerAngles = lookEuler;
        }
    }

    public class BulletFlyStateEvent : ICameraMotionStateEvent
    {
        public Transform BulletTransform;
        public Vector3 HitPoint;
        public float FlyDistance;
    }

    public class BulletFlyState : AbsCameraMotionState
    {
        private BulletFlyStateEvent ChangeEvent;

        public BulletFlyState(CameraMonoBehaviourHelper context) : base(context)
        {

        }

        protected override void OnEnter()
        {
            // Becomes null when the caller passes another event type.
            ChangeEvent = StateChangeEvent as BulletFlyStateEvent;
        }

        public override void Tick(float deltaTime)
        {
            
        }
    }

    /// <summary>
    /// The camera orbits AttackTargetTransform and looks from it toward CameraBornLookAtPoint.
    /// </summary>
    public class DefenderTeXieStateEvent : ICameraMotionStateEvent
    {
        public Vector3 CameraBornLookAtPoint;
        public Transform AttackTargetTransform;
        public float[] MoveTimes;
        public float CameraFieldOfViewChangeTime;
    }
    public class DefenderTeXieState : AbsCameraMotionState
    {

        /// <summary>
        /// Loaded onto the camera when the motion ends.
        /// </summary>
        private TransformHelper.TransformData _cameraDefaultData;
        private DefenderTeXieStateEvent ChangeEvent;

        private readonly CameraMotionController _motionController = new CameraMotionController();

        public DefenderTeXieState(CameraMonoBehaviourHelper context) : base(context)
        {

        }

        protected override void OnEnter()
        {

        }

        /// <summary>
        /// Reads five channels: 0 is height, 1 is yaw, 2 is radius around AttackTargetTransform, 3
        /// is the look blend, and 4 is field of view.
        /// </summary>
        public override void Tick(float deltaTime)
        {
            if (_motionController.IsAllMoveEnd)
            {
                // Applies the stored default pose before the state stops itself.
                _cameraDefaultData.Load(ChangeEvent.CameraTransform);
                Context.StopCameraMotionState();
                return;
            }

            _motionController.Tick(deltaTime, ChangeEvent.ExcuteCountPerFrame);

            //获取当前位移
            float currentCameraPositionY = _motionController.GetCurrentValue(0);

            //旋转角度
            float currentCameraRotatingAngle = _motionController.GetCurrentValue(1);

            //受击者到镜头的水平位置
            float currentCameraToAttacterPoint = _motionController.GetCurrentValue(2);

            //镜头朝向
            float currentLookAtFactor = _motionController.GetCurrentValue(3);

            //视距
            float currentFieldOfView = _motionController.GetCurrentValue(4);

            // Field of view goes straight to ManagerMediator.SceneCamera, while position and aim
            // go through CameraTransform.
            ManagerMediator.SceneCamera.fieldOfView = currentFieldOfView;

            Vector3 vecRotating = new Vector3(0, currentCameraRotatingAngle, 0);
            Vector3 posCameraToAttacterPoint = ChangeEvent.AttackTargetTransform.position + Quaternion.Euler(vecRotating) * Vector3.forward * currentCameraToAttacterPoint;

            //镜头位置
            ChangeEvent.CameraTransform.position = new Vector3
            {
                x = posCameraToAttacterPoint.x,
                y = currentCameraPositionY,
                z = posCameraToAttacterPoint.z
            };

            // A factor of 0 looks at the target, and 1 looks at CameraBornLookAtPoint.
            Vector3 posLookAt = Vector3.Lerp(ChangeEvent.AttackTargetTransform.position, ChangeEvent.CameraBornLookAtPoint, currentLookAtFactor);
            ChangeEvent.CameraTransform.LookAt(posLookAt);
        }
    }

}
