/*
 * Timing, speed and angle settings for the limit-challenge battle playback, read from JSON. All
 * are floats except the bullet model ID.
 */
namespace com.bribevex.Common
{
    public class JiXianTiaoZhanConfig : JsonData
    {
        public float TankEntranceTime;
        public float TankStopMoveSmokeDurationTime;
        public float BulletAppearTimeAfterFire;
        public float BulletCreateDelayTimeOfSecondHalf;
        public float ShangHaiFuZiDurationTime;
        public float HpChangeDelayTime;
        public float HpChangeTime;
        public float SPGHitDurationTime;
        public float TankDeathDurationTime;
        public float LianShengOrNianYaDurationTime;
        public int BulletModelId;
        public float NoSpgBulletFlySpeed;
        public float SpgBulletFlySpeed;
        /// <summary>
        /// Attackers and defenders each get their own bullet flight angle.
        /// </summary>
        public float AttackerBulletFlyAngle;
        public float DefenderBulletFlyAngle;
    }
}
