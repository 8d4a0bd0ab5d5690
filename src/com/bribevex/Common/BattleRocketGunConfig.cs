namespace com.bribevex.Common
{
    /// <summary>
    /// Cannon shot settings. The rise and the dive each have their own time and distance. For
    /// example, 4 units over 0.5 s is 8 units per second. BulletDownFlyAngleCosValue holds a
    /// cosine, so it lies between -1 and 1 rather than in degrees.
    /// </summary>
    public class BattleRocketGunConfig : JsonData
    {
        /// <summary>
        /// 坦克开完火，加农炮开始飞行和播放对应音效
        /// </summary>
        public float BulletAppearTimeAfterFire;

        /// <summary>
        /// 摄像机旋转速度
        /// </summary>
        public float BigEntranceCameraRotationTime;

        /// <summary>
        /// 加农炮上升时间
        /// </summary>
        public float BulletUpFlyTime;

        /// <summary>
        /// 加农炮上升距离
        /// </summary>
        public float BulletUpFlyDistance;

        /// <summary>
        /// 加农炮下降时间
        /// </summary>
        public float BulletDownFlyTime;

        /// <summary>
        /// 加农炮下降距离
        /// </summary>
        public float BulletDownFlyDistance;

        /// <summary>
        /// 加农炮俯冲角度
        /// </summary>
        public float BulletDownFlyAngleCosValue;

        /// <summary>
        /// 炸弹击中目标后持续时间
        /// </summary>
        public float BulletKeepTimeAfterHit;

        /// <summary>
        /// SPG炸弹击中目标后持续时间
        /// </summary>
        public float SPGBulletKeepTimeAfterHit;

        /// <summary>
        /// 加农炮持续时间
        /// </summary>
        public float RocketEndTime;
    }
}
