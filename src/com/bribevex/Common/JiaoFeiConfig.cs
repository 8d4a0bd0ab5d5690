/*
 * Serializable settings for the bandit-suppression mode, read from JSON: camera, tank and boss
 * speeds and entrance times, auto-pursuit requirements, spawn and look-at points, and drop
 * animation parameters.
 */
using com.bribevex.SDK;

namespace com.bribevex.Common
{
    public class JiaoFeiConfig : JsonData
    {
        public float ZhuiJiHengFuTime;
        public float OneKeyJiaoFeiIntervalTime;
        public float QiYuBoxEffectLifeTime;
        public float CameraFieldOfView;
        public float AttackerTankSpeed;
        public float DefenderTankSpeed;
        public float BossSpeed;
        public float AttackerTankEntranceTime;
        public float BossEntranceTime;
        public float TankRefreshDelayTime;
        public float TankFireIntervalTime;
        /// <summary>
        /// The level and VIP requirements are stored as floats, so callers compare them with
        /// integer levels through conversion.
        /// </summary>
        public float AutoZhuiJiNeedLevel;
        public float AutoZhuiJiNeedVIPLevel;
        public float AutoZhuiJiFireIntervalTime;
        /// <summary>
        /// 炮弹飞行动画播放时间
        /// </summary>
        public float BulletFlyDurationTime;
        public float BossAlarmTime;
        public float BackgroundMoveSpeed;
        public int DefaultTankTemplateId;
        /// <summary>
        /// 进攻方坦克出生点
        /// </summary>
        public PointData AttackerBornPoint;
        /// <summary>
        /// 进攻方坦克注视点
        /// </summary>
        public PointData AttackerPoint;
        /// <summary>
        /// 守方坦克注视点
        ///</summary>
        public PointData DefenderPoint;
        public PointData BossDefenderPoint;
        public PointData BossBornPoint;
        public float DropWuPinUpMoveTime;
        public float DropWuPinLeftMoveSpeed;
        public float DropWuPinLeftMoveEndX;
        /// <summary>
        /// OnceDropCount is the size of one drop batch and TotalDropCount is the overall cap, so 3
        /// and 9 would give three batches.
        /// </summary>
        public int OnceDropCount;   
        public int TotalDropCount;  
        /// <summary>
        /// Nothing here ties the length of this array to either count above.
        /// </summary>
        public float[] DropEndPositions;
    }
}
