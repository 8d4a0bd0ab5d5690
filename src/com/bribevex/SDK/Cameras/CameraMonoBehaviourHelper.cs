/*
 * Drives the camera object this component sits on. It switches between the scene camera alone, a
 * terrain-plus-tank pair of child cameras, the terrain camera alone, and an animated opening
 * camera, and it runs one scripted motion at a time. NewAutoCamera, PlayCameraAnimator, CameraMove
 * and ChangeCameraMotionState each begin with StopAllCamera, so starting one of them cancels the
 * auto camera, animator playback, the spline walk, the motion state and the opening camera.
 * Prefab-based motions load their prefab and do their setup inside the load callback. Each frame,
 * LateUpdate advances the auto-camera return timer and then ticks the current motion state.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.Curvy;
using DG.Tweening;
using UnityEngine;

namespace com.bribevex.SDK.Cameras {

    public partial class CameraMonoBehaviourHelper : MonoBehaviour 
    {
        /// <summary>
        /// Child objects found by name in Awake. The single, double and terrain-only modes toggle
        /// the terrain and tank cameras.
        /// </summary>
        private GameObject TerrainCamera;
        private GameObject TankCamera;
        /// <summary>
        /// Animator on the opening-camera child. CloseKaiChangCamera rewinds it to the first frame
        /// of "camera_kaichang" before hiding it.
        /// </summary>
        private Animator KaiChangCamera;

        /// <summary>
        /// Set only inside the prefab load callback of NewAutoCamera, so it can still be null after
        /// that method returns.
        /// </summary>
        private AutoCamera _autoCamera;
        private RInstancePrefabLoader _autoCameraLoader;
        /// <summary>
        /// Latches to true when the return countdown expires, so StartToBack is requested at most
        /// once per NewAutoCamera call.
        /// </summary>
        private bool _isStartToBack;
        private bool _isBackToOriginalPosition;
        /// <summary>
        /// Counts down by Time.deltaTime in TickAutoCamera, but only while
        /// _isBackToOriginalPosition is set.
        /// </summary>
        private float _backTimeInSeconds;

        private Animator _cameraAnimator;
        /// <summary>
        /// Parent that the camera had before PlayCameraAnimator reparented it onto the rig.
        /// StopPlayCameraAnimator restores it.
        /// </summary>
        private Transform _originalParent;

        private RInstancePrefabLoader _cameraAnimatorLoader;

        /// <summary>
        /// Cached SplineWalker. CameraEndMove falls back to GetComponent when this is null, and
        /// clears it once the spline is detached.
        /// </summary>
        private SplineWalker _splineWalker;

        /// <summary>
        /// Keys of _motionStates. None maps to a null state, so selecting it only ends the running
        /// state.
        /// </summary>
        public enum MoveStateType
        {
            None,
            Attacter,
            Defender,
            BigEntrance,
            BulletFly
        }
        private Dictionary<MoveStateType, AbsCameraMotionState> _motionStates;
        /// <summary>
        /// Null whenever no motion state runs; TickCameraMotionState then does nothing.
        /// </summary>
        private AbsCameraMotionState _currentState;

        private TransformShakeHelper _cameraShakeComponent;
        private RInstancePrefabLoader _cameraShakePrefabLoader;

        #region Event

        // Use this for initialization
        private void Awake ()
        {
            // The state table is built first, ahead of the child lookups. Each Find below throws a
            // NullReferenceException if its named child is absent.
            InitCameraMotion();

            TerrainCamera = transform.Find("Terrain_Camera").gameObject;
            TankCamera = transform.Find("Tank_Camera").gameObject;
            KaiChangCamera = transform.Find("KaiChang_Camera").GetComponent<Animator>();

            // SceneCamera is the Camera on this same object. Both child cameras take their
            // viewport rect from ManagerMediator.ScreenDevice.CameraRect.
            SceneCamera = gameObject.GetComponent<Camera>();
            var terrainCamera = TerrainCamera.GetComponent<Camera>();
            var tankCamera = TankCamera.GetComponent<Camera>();

			terrainCamera.rect = ManagerMediator.ScreenDevice.CameraRect;
			tankCamera.rect = ManagerMediator.ScreenDevice.CameraRect;

            // Both child cameras start inactive and the opening camera is closed, so only this
            // object's camera is left in play.
            TerrainCamera.SetActiveSilent(false);
            TankCamera.SetActiveSilent(false);

            CloseKaiChangCamera();
            
        }

        private void LateUpdate()
        {
            // The auto-camera countdown runs before the state tick. Running in LateUpdate places
            // both after the frame's Update calls.
            TickAutoCamera();
            TickCameraMotionState();

        }
        #endregion

        #region Function

        /// <summary>
        /// Hands rendering to the opening camera. It disables the scene camera, hides both child
        /// cameras and shows the opening camera object. It does not enable the Animator;
        /// KaiChangCameraPlay does that.
        /// </summary>
        public void SetKaiChangCamera()
        {
            SceneCamera.enabled = false;
            TerrainCamera.SetActiveSilent(false);
            TankCamera.SetActiveSilent(false);
            KaiChangCamera.gameObject.SetActiveSilent(true);

            transform.Reset();
        }

        /// <summary>
        /// Tears down every motion this class runs. Each callee checks its own state before acting,
        /// so it is valid to call this when nothing is running.
        /// </summary>
        private void StopAllCamera()
        {
            DeleteAutoCamera();

            StopPlayCameraAnimator();
            CameraEndMove();

            StopCameraMotionState();

            CloseKaiChangCamera();
        }

        public void KaiChangCameraPlay()
        {
            KaiChangCamera.gameObject.SetActiveSilent(true);
            KaiChangCamera.enabled = true;
        }

        public void CloseKaiChangCamera()
        {
            // An already hidden opening camera is left as it is, and only an active one gets the
            // rewind below.
            if (KaiChangCamera.gameObject.activeSelf == false)
                return;
            KaiChangCamera.SetAnimationFirstFarme("camera_kaichang");
            KaiChangCamera.gameObject.SetActiveSilent(false);
        }

        /// <summary>
        /// Single mode: the scene camera renders and both child cameras are hidden. The battle
        /// canvas draws through ManagerMediator.SceneCamera, whose transform is then moved to the
        /// scene root.
        /// </summary>
        public void SetSingleCamcar()
        {
            SceneCamera.enabled = true;
            TerrainCamera.SetActiveSilent( false);
            TankCamera.SetActiveSilent(false);
            UIModel.Instance.BattleCanvas.worldCamera = ManagerMediator.SceneCamera;
            UIModel.Instance.BattleCanvas.worldCamera.transform.parent = null;
            CloseKaiChangCamera();
        }

        /// <summary>
        /// Double mode: the terrain and tank cameras render, this object's own Camera is disabled,
        /// and the battle canvas draws through the terrain camera.
        /// </summary>
        public void SetDoubleCamcar()
        {
            TerrainCamera.SetActiveSilent(true);
            TankCamera.SetActiveSilent(true);
            transform.GetComponent<Camera>().enabled = false;
            UIModel.Instance.BattleCanvas.worldCamera = TerrainCamera.GetComponent<Camera>();
            CloseKaiChangCamera();
        }

        /// <summary>
        /// Same as double mode, but the tank camera stays hidden.
        /// </summary>
        public void SetSingleTerrainCamera()
        {
            TerrainCamera.SetActiveSilent(true);
            TankCamera.SetActiveSilent(false);
            transform.GetComponent<Camera>().enabled = false;
            UIModel.Instance.BattleCanvas.worldCamera = TerrainCamera.GetComponent<Camera>();
            CloseKaiChangCamera();
        }

        /// <summary>
        /// Loads an auto-camera prefab and lets its AutoCamera component take over a camera. The
        /// remaining arguments go unchanged to ReplaceCamera.
        /// </summary>
        public void NewAutoCamera(string selectedAutoCameraResourcePath, Transform target, Transform lookAtTransform,
            bool isFollowTargetImmediately,
            float moveTimeInSeconds = 0.0f, bool isMoveUniform = true, float followTimeInSeconds = -1.0f, bool isBackToOriginalPosition = false,
            float backTimeInSeconds = 0.0f, bool isCloneCamera = false)
        {
            StopAllCamera();
            // These settings are stored before the null-target check, so a rejected call still
            // resets the countdown state.
            _isBackToOriginalPosition = isBackToOriginalPosition;
            _backTimeInSeconds = backTimeInSeconds;
            _isStartToBack = false;

            if (null == target)
            {
                LogManager.LogError("Invalid auto camera target");
                return;
            }
                
            _autoCameraLoader =
                RInstancePrefabLoader.Load(selectedAutoCameraResourcePath, true, null,
                    delegate(bool ok, UnityEngine.Object obj)
                    {
                        // A failed load, or a result that is not a GameObject, is logged and
                        // leaves _autoCamera null, as StopAllCamera left it.
                        if (!ok || null == obj || !(obj is GameObject))
                        {
                            LogManager.LogError("Can't instantiate auto camera ", selectedAutoCameraResourcePath);
                            return;
                        }

                        _autoCamera = ((GameObject)obj).GetComponentInChildren<AutoCamera>();
                        if (null == _autoCamera)
                        {
                            AbstractResourceLoader.Release(ref _autoCameraLoader);
                            LogManager.LogError("Can't get auto camera component from ", selectedAutoCameraResourcePath);
                            return;
                        }

                        Camera cameraTemp;
                        // In clone mode, the current UnitySDKManager scene camera is parked in
                        // ManagerMediator.SceneCameraTemp and deactivated. A copy of this whole
                        // object then becomes the new scene camera. Otherwise this object's own
                        // Camera is handed over.
                        if (isCloneCamera)
                        {
                            ManagerMediator.SceneCameraTemp = UnitySDKManager.Instance.SceneCamera;
                            ManagerMediator.SceneCameraTemp.gameObject.SetActiveSilent(false);

                            UnitySDKManager.Instance.SceneCamera = Instantiate(gameObject).GetComponent<Camera>();
                            cameraTemp = UnitySDKManager.Instance.SceneCamera;
                        }
                        else
                        {
                            cameraTemp = GetComponent<Camera>();
                        }

                        _autoCamera.ReplaceCamera(cameraTemp, target, lookAtTransform, isFollowTargetImmediately, moveTimeInSeconds, isMoveUniform, followTimeInSeconds);

                        // Rebind resets the prefab's Animator to its default bindings before it
                        // plays.
                        Animator animator = _autoCamera.GetComponentInChildren<Animator>();
                        if (null != animator)
                            animator.Rebind();
                    }
                );
        }

        public void DeleteAutoCamera()
        {
            // Runs even when no auto camera is active. This removes the MotionBlurEffects that
            // PlayCameraAnimator adds to this object.
            MotionBlurEffects motionBlurEffects = GetComponent<MotionBlurEffects>();
            if (null != motionBlurEffects)
            {
                DestroyImmediate(motionBlurEffects);
            }

            if (null == _autoCamera)
                return;

            // Restores the camera through ResetCameraToOriginal only when the return option was
            // requested, then moves this transform to the scene root and releases the prefab.
            if (_isBackToOriginalPosition)
            {
                _autoCamera.ResetCameraToOriginal();
            }

            _autoCamera = null;

            transform.SetParentSilent(null);

            AbstractResourceLoader.Release(ref _autoCameraLoader);
        }

        /// <summary>
        /// For callers that hold only a Camera. It does nothing when the camera is null or lacks
        /// this component.
        /// </summary>
        public static void DeleteAutoCamera(Camera camera)
        {
            if (null == camera)
                return;

            var cameraMonoBehaviourHelper = camera.GetComponent<CameraMonoBehaviourHelper>();
            if (null == cameraMonoBehaviourHelper)
                return;

            cameraMonoBehaviourHelper.DeleteAutoCamera();
        }

        /// <summary>
        /// Example: a backTimeInSeconds of 2 at 50 fps subtracts 0.02 per frame, so StartToBack is
        /// requested about 100 frames later. A value of 0 or less triggers on the first tick. If
        /// the prefab has not loaded yet, the flag still latches and no StartToBack call is made.
        /// </summary>
        private void TickAutoCamera()
        {
            if (false == _isStartToBack && _isBackToOriginalPosition)
            {
                _backTimeInSeconds -= Time.deltaTime;
                if (_backTimeInSeconds <= 0.0f)
                {
                    _isStartToBack = true;
                    if (null != _autoCamera)
                    {
                        _autoCamera.StartToBack();
                    }
                }
            }
        }

        /// <summary>
        /// Aims this object's CameraLookAtController, obtained through TouchComponent, at the
        /// target. CameraStopLookAt removes the component again.
        /// </summary>
        public void CameraStartToLookAt(Transform lookAtTarget)
        {
            CameraLookAtController cameraLookAt = gameObject.TouchComponent<CameraLookAtController>();
            cameraLookAt.LookAt = lookAtTarget;
        }

        public void CameraStopLookAt()
        {
            gameObject.RemoveComponent<CameraLookAtController>();
        }

        /// <summary>
        /// Instantiates an animated camera rig at this camera's position and rotation, then makes
        /// this camera ride it. After animatorTime seconds, StopPlayCameraAnimator puts the camera
        /// back under its old parent.
        /// </summary>
        public void PlayCameraAnimator(string cameraAnimatorResourcePath, float animatorTime)
        {
            StopAllCamera();

            _cameraAnimatorLoader = RInstancePrefabLoader.Load(cameraAnimatorResourcePath, true, null,
                transform.position, transform.rotation,
                delegate(bool ok, UnityEngine.Object obj)
                {
                    if (!ok || null == obj || !(obj is GameObject))
                    {
                        AbstractResourceLoader.Release(ref _cameraAnimatorLoader);
                        LogManager.LogError("找不到动画", cameraAnimatorResourcePath);
                        return;
                    }

                    // Recorded before any reparenting, so that StopPlayCameraAnimator can return
                    // the camera here.
                    _originalParent = transform.parent;
                    
                    
                    Camera sourceCamera = ((GameObject)obj).GetComponentInChildren<Camera>();
                    // When the rig has its own Camera, this object takes that camera's parent and
                    // copies any MotionBlurEffects from it. The rig's camera object is then
                    // destroyed at once, so this camera stands in its place. Without one, this
                    // object is parented to the rig root.
                    if (null != sourceCamera)
                    {
                        
                        transform.SetParentSilent(sourceCamera.transform.parent);
                        MotionBlurEffects motionBlurEffects = sourceCamera.gameObject.GetComponent<MotionBlurEffects>();
                        if (null != motionBlurEffects)
                        {
                            gameObject.AddComponent<MotionBlurEffects>().Copy(motionBlurEffects);
                        }
                        
                        DestroyImmediate(sourceCamera.gameObject);
                    }
                    else
                    {
                        transform.SetParentSilent(((GameObject)obj).transform);
                    }

                    _cameraAnimator = ((GameObject)obj).GetComponentInChildren<Animator>();
                    if (null == _cameraAnimator)
                    {
                        AbstractResourceLoader.Release(ref _cameraAnimatorLoader);
                        LogManager.LogError("Not found Animator");
                        return;
                    }

                    _cameraAnimator.Rebind();
                    // Invoke looks the method up by its name string, so renaming
                    // StopPlayCameraAnimator without changing this string makes the timed stop
                    // never run.
                    Invoke("StopPlayCameraAnimator", animatorTime);
                }
            );
        }

        /// <summary>
        /// Returns early unless both the animator and its loader exist. Update(0) evaluates the
        /// Animator with zero elapsed time before the camera is moved back to _originalParent and
        /// the rig is released.
        /// </summary>
        private void StopPlayCameraAnimator()
        {
            if (null == _cameraAnimator || _cameraAnimatorLoader == null)
                return;

            // Also covers an early stop, such as one made through StopAllCamera, so that the timed
            // call does not fire later.
            CancelInvoke("StopPlayCameraAnimator");

            _cameraAnimator.Update(0.0f);

            transform.SetParentSilent(_originalParent);

            _cameraAnimatorLoader.Release();
        }

        /// <summary>
        /// Moves the camera along the given spline. The spline is placed under the actor root at
        /// the camera's local position. Its destination is taken from aimedTargetPosition,
        /// aimedTargetTransform and offset, and it is refreshed toward that target only when
        /// isRefreshToAimedTarget is set. A null spline still leaves the camera fully stopped.
        /// </summary>
        public void CameraMove(CurvySpline wayCurvySpline,
            bool isUniform,
            MoveSpeedType moveSpeedType, float moveSpeedParam,
            CurvyInterpolation curvyInterpolation = CurvyInterpolation.TCB,
            bool isRefreshToAimedTarget = false, Vector3 aimedTargetPosition = default(Vector3), Transform aimedTargetTransform = null, Vector3 offset = default(Vector3),
            Action endAction = null)
        {
            StopAllCamera();
            if (null == wayCurvySpline)
                return;

            wayCurvySpline.transform.parent = ManagerMediator.ActorObjectManager.RootTransform;
            wayCurvySpline.transform.localPosition = transform.localPosition;
            wayCurvySpline.Interpolation = curvyInterpolation;
            wayCurvySpline.SourcePosition = transform.localPosition;
            wayCurvySpline.DestPosition = aimedTargetPosition;
            wayCurvySpline.DestTransform = aimedTargetTransform;
            wayCurvySpline.DestOffset = offset;

            if (isRefreshToAimedTarget)
            {
                wayCurvySpline.RefreshToAimedTarget();
            }

            CameraStartMove(wayCurvySpline, isUniform, moveSpeedType, moveSpeedParam, endAction);
        }

        public void CameraEndMove(bool isDestroySpline = true, Action endAction = null)
        {
            // endAction runs before any check, so it fires even when no SplineWalker exists.
            if (endAction != null)
            {
                endAction();
            }
            _splineWalker = _splineWalker ?? GetComponent<SplineWalker>();
            var splineWalker = _splineWalker;
            if (null == splineWalker)
                return;

            // The walker component stays on the object, disabled. Its spline is detached,
            // destroyed when isDestroySpline is true, and dereferenced, and the cache is cleared.
            _splineWalker.enabled = false;
            if (null == _splineWalker.Spline)
                return;

            _splineWalker.Spline.transform.parent = null;
            if (isDestroySpline)
            {
                GameObjectHelper.Destroy(_splineWalker.Spline.gameObject);
            }
            _splineWalker.Spline = null;

            _splineWalker = null;
        }

        /// <summary>
        /// Configures and restarts the SplineWalker on this object, with orientation updates turned
        /// off. ReCalcSpeed and Reset run only after every field is set.
        /// </summary>
        private void CameraStartMove(CurvySpline wayCurvySpline, bool isUniform, MoveSpeedType moveSpeedType, float moveSpeedParam, Action endAction = null)
        {
            if (null == wayCurvySpline)
                return;

            _splineWalker = gameObject.TouchComponent<SplineWalker>();

            if (null == _splineWalker)
                return;

            _splineWalker.enabled = true;
            _splineWalker.SetOrientation = false;
            _splineWalker.Spline = wayCurvySpline;
            _splineWalker.MoveUniform = isUniform;
            _splineWalker.MoveSpeedType = moveSpeedType;
            // moveSpeedParam is a speed for SpeedN and a total walk time for FixedTime. Any other
            // MoveSpeedType leaves Speed and WalkTime unchanged.
            switch (moveSpeedType)
            {
                case MoveSpeedType.SpeedN:
                    _splineWalker.Speed = moveSpeedParam;
                    break;
                case MoveSpeedType.FixedTime:
                    _splineWalker.WalkTime = moveSpeedParam;
                    break;
            }

            // At the end of the walk, the spline is destroyed and the caller's endAction runs,
            // both through CameraEndMove.
            _splineWalker.EndAction = () =>
            {
                CameraEndMove(true, endAction);
            };

            _splineWalker.ReCalcSpeed();
            _splineWalker.Reset();
        }


        #endregion


        #region Camera Motion State

        #region Move State

        private void InitCameraMotion()
        {
            // One instance per state is created here and reused on every change. Each state gets
            // this helper as Context so it can stop itself.
            _motionStates = new Dictionary<MoveStateType, AbsCameraMotionState>
            {
                {MoveStateType.None, null},
                {MoveStateType.BigEntrance, new BigEntranceState(this)},
                {MoveStateType.Attacter, new AttacterTeXieState(this)},
                {MoveStateType.BulletFly, new BulletFlyState(this)},
                {MoveStateType.Defender, new DefenderTeXieState(this)}
            };
        }

        public void ChangeCameraMotionState(MoveStateType stateType, ICameraMotionStateEvent changeEvent = null)
        {
            // StopAllCamera already exits the current state and clears it, so the OnExit check
            // below normally finds null. A key missing from the table throws KeyNotFoundException.
            // AttacterTeXieState and BigEntranceState skip their setup unless changeEvent is their
            // own event subclass.
            StopAllCamera();
            if (_currentState != null)
            {
                _currentState.OnExit();
            }
            _currentState = _motionStates[stateType];
            if (_currentState != null)
                _currentState.Enter(changeEvent);
        }

        /// <summary>
        /// OnExit fires the event's OnExit callback if one is set. States call this from Tick once
        /// their motion finishes.
        /// </summary>
        public void StopCameraMotionState()
        {
            if (_currentState != null)
            {
                _currentState.OnExit();
            }
            _currentState = null;
        }

        private void TickCameraMotionState()
        {
            if (_currentState == null)
                return;

            _currentState.Tick(Time.deltaTime);
        }
        #endregion

        #region 镜头抖动
        /// <summary>
        /// Stops any running shake, and a duration of zero or less then ends the call. The shake
        /// component is started right away, its settings are copied in by the prefab load callback,
        /// and StopPlayCameraShake is scheduled by name after shakeTime seconds.
        /// </summary>
        public void PlayCameraShake(string cameraShakeResourcePath, float shakeTime)
        {
            StopPlayCameraShake();
            if (shakeTime <= 0.0f)
                return;
 
            _cameraShakeComponent = gameObject.TouchComponent<TransformShakeHelper>();
             _cameraShakePrefabLoader = TransformHelper.LoadComponentFromPrefab<TransformShakeHelper>(cameraShakeResourcePath, (shakeComponent) =>
                {
                    _cameraShakeComponent.Load(shakeComponent);
                });

            _cameraShakeComponent.Start();

            Invoke("StopPlayCameraShake", shakeTime);
        }

        private void StopPlayCameraShake()
        {
            // Acts only while a shake component exists and reports IsShake. It then removes that
            // component, cancels the pending timed stop and destroys the loaded shake prefab
            // instance.
            if (null == _cameraShakeComponent || false == _cameraShakeComponent.IsShake)
                return;

            _cameraShakeComponent.Stop();
            gameObject.RemoveComponent<TransformShakeHelper>();

            CancelInvoke("StopPlayCameraShake");

            GameObjectHelper.Destroy(_cameraShakePrefabLoader.InstanceAsset.gameObject);
        }


        #endregion

        #endregion
    }

}
