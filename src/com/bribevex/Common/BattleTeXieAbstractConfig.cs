/*
 * Shared timing and camera settings for the close-up battle shots. Being abstract, it is only used
 * through subclasses such as the SPG, non-SPG and rocket-gun configs, which add their own fields
 * on top of these.
 */
namespace com.bribevex.Common
{
    public abstract class BattleTeXieAbstractConfig : JsonData
    {
        public float EndTimeAfterFire;
        public float TimeScale;
        public float TimeScaleAppearTimeAfterFire;
        public float TimeScaleDurationTime;
        public float BulletAppearTimeAfterFire;
        public float BulletFlyDurationTime;
        public string CameraAnimationOnHitPrefabResourcePath;
        public float CameraAnimationOnHitTime;

        #region 摄像机拉远部分

        /// <summary>
        /// These four GoDown durations pair with the four GoUp ones below, one duration per camera
        /// component: height, yaw, radius and rotation.
        /// </summary>
        public float GoDownCameraPositionYTime;
        public float GoDownCameraEulerAngleYTime;
        public float GoDownCameraRadiusTime;
        public float GoDownCameraRotationTime;

        #endregion

        #region 摄像机拉近部分

        public float GoUpCameraPositionYTime;
        public float GoUpCameraEulerAngleYTime;
        public float GoUpCameraRadiusTime;
        public float GoUpCameraRotationTime;

        #endregion

        public float CameraFieldOfViewChangeTime;

        public float FireWaitTime;

        public float LastShotEffectTimeAfterSwitch;
    }
}
