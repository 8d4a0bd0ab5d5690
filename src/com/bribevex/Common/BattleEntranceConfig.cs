namespace com.bribevex.Common
{
    public class BattleEntranceConfig : JsonData
    {
        /// <summary>
        /// 战斗开场演出，小型开场时，开场坦克移动速度
        /// </summary>
        public float SmallEntranceTankMoveSpeed;

        /// <summary>
        /// 战斗开场演出，小型开场时，开场坦克移动持续时间
        /// </summary>
        public float SmallEntranceTankMoveTime;
        /// <summary>
        /// 战斗开场演出，小型开场演出时间
        /// </summary>
        public float SmallEntranceTime;

        /// <summary>
        /// 战斗开场演出，大型开场时，主控坦克的戏份路径
        /// </summary>
        public int BigEntranceMainTankStandIndex;
        /// <summary>
        /// 战斗开场演出，大型开场时，摄像机动画预制件路径
        /// </summary>
        public string BigEntranceAutoCameraResourcePath; 
        /// <summary>
        /// 战斗开场演出，大型开场时，开场坦克移动速度
        /// </summary>
        public float BigEntranceTankMoveSpeed;
        /// <summary>
        /// 战斗开场演出，大型开场时，开场坦克移动持续时间
        /// </summary>
        public float BigEntranceTankMoveTime;
        /// <summary>
        /// 战斗开场演出，大型开场时，开场演出时间
        /// </summary>
        public float BigEntranceTime;
        /// <summary>
        /// 战斗开场演出，大型开场时， 坦克停止后摄像机移动持续时间
        /// </summary>
        public float CameraMoveTimeAfterTankStop;
        /// <summary>
        /// 战斗开场时，坦克播完TOUCH后旋转回来的持续时间
        /// </summary>
        public float TankRotateTimeAfterEntrance;
        /// <summary>
        /// 战斗开场时，非坦克（SPG）播完TOUCH后旋转回来的持续时间
        /// </summary>
        public float NonTankRotateTimeAfterEntrance;
        /// <summary>
        /// 摄像机在主控坦克之前的距离
        /// </summary>
        public float BigEntranceCameraDistanceOnMainTankForward;

        /// <summary>
        /// The big entrance camera move is split into separate durations for Y position, Y Euler
        /// angle, radius and rotation. The TeXie GoUp and GoDown groups use the same split.
        /// </summary>
        public float BigEntranceCameraPositionYTime;
        public float BigEntranceCameraEulerAngleYTime;
        /// <summary>
        /// 摄像机注视位置和摄像机之间的距离
        /// </summary>
        public float BigEntranceCameraRadiusTime;
        /// <summary>
        /// BattleRocketGunConfig has a field with the same name. The two are separate settings in
        /// separate classes.
        /// </summary>
        public float BigEntranceCameraRotationTime;
    }
}
