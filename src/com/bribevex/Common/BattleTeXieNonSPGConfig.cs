namespace com.bribevex.Common
{
    /// <summary>
    /// Non-SPG TeXie settings. OnHitCameraDistancePercentOnTankForward and
    /// StartAutoCameraDistancePercent are percentages, unlike the plain distance
    /// OnHitCameraDistanceOnTankForward in the SPG and rocket gun configs.
    /// </summary>
    public class BattleTeXieNonSPGConfig : BattleTeXieAbstractConfig
    {
        /// <summary>
        /// 子弹自动移动摄像机动画预制件路径
        /// </summary>
        public string BulletAutoCameraResourcePath;

        /// <summary>
        /// 子弹自动移动摄像机持续时间
        /// </summary>
        public float BulletAutoCameraMoveTime;

        /// <summary>
        /// 子弹自动移动摄像机跟随时间
        /// </summary>
        public float BulletAutoCameraFollowTime;
        
        /// <summary>
        /// 子弹击中时，摄像机在主控坦克之前的动态距离
        /// </summary>
        public float OnHitCameraDistancePercentOnTankForward;

        /// <summary>
        /// 摄像机从栓在目标怪身上后的水平左移的动画速度
        /// </summary>
        public float CameraMoveLeftSpeed;

        /// <summary>
        /// 摄像机水平左移距离超过后一定距离就开始移动子弹跟随摄像机观察
        /// </summary>
        public float CameraStartLeftMoveDistance;

        /// <summary>
        /// 开始调整摄像机视角和子弹飞行路线的距离百分比
        /// </summary>
        public float StartAutoCameraDistancePercent;

        /// <summary>
        /// 从坦克飞到攻击对象的非SPG炬型炸弹的左右弯曲度
        /// </summary>
        public float BulletFlyCurvyBias;
    }
}
