using com.bribevex.SDK;

namespace com.bribevex.Common
{
    /// <summary>
    /// Rocket gun TeXie settings. The first five fields and OnHitCameraDistanceOnTankForward repeat
    /// those in BattleTeXieSPGConfig without a shared base, so a field both classes need must be
    /// added to each.
    /// </summary>
    public class BattleTeXieRocketGunConfig : BattleTeXieAbstractConfig
    {
        /// <summary>
        /// 坦克开了火之后，多少时间开摄像机拉近
        /// </summary>
        public float SwitchCameraTimeAfterFire;
        /// <summary>
        /// 摄像机拉近开火后，摄像机的最终位姿
        /// </summary>
        public PointData CameraSwitchPoint;
        /// <summary>
        /// 摄像机拉近后，看着炮弹的时间
        /// </summary>
        public float CameraMoveTimeAfterSwitch;
        /// <summary>
        /// 摄像机拉近后，炮弹的飞行距离
        /// </summary>
        public float CameraMoveDistanceAfterSwitch;
        /// <summary>
        /// 摄像机拉近炮弹飞行时的视野大小
        /// </summary>
        public float CameraFieldOfViewAfterSwitch;

        /// <summary>
        /// fly结束后，摄像机调整cameraswitchpoint时，摄像机注视点与敌人的距离
        /// </summary>
        public float OnHitCameraDistanceOnTankForward;

        /// <summary>
        /// fly结束后，摄像机调整cameraswitchpoint的时间，然后开始拉近
        /// </summary>
        public float ResetCameraTimeAfterHit;

        /// <summary>
        /// 炸弹fly结束后，摄像机看的时间
        /// </summary>
        public float CameraKeepDurationTimeAfterOnHit;
        /// <summary>
        /// 炸弹击中目标且炮弹飞行曲线经过后，炮弹的图像隐藏延时
        /// </summary>
        public float MeshDelayHideTime;

        /// <summary>
        /// 炸弹击中目标且炮弹飞行曲线经过后，目标tank（除mini）显示延时
        /// </summary>
        public float MeshDelayShowTime;
    }
}
