/*
 * Timing, speed and angle settings for the group war battle playback, read from JSON. Apart from
 * one default value, these are plain fields with no logic.
 */
namespace com.bribevex.Common
{
    public class TuanWarConfig : JsonData
    {
        public float TankEntranceTime;
        public float TankMoveTime;
        public float TankStopMoveSmokeDurationTime;
        public float TankDeathDurationTime;
        public float SPGHitDurationTime;
        public float LianShengDurationTime;
        public float LianShengTankDestroyTime;
        public float ShangHaiFuZiDurationTime;
        /// <summary>
        /// Starts at 1 rather than 0, so this field is nonzero even when nothing assigns it; every
        /// other field starts at zero.
        /// </summary>
        public float BulletFlyDurationTime = 1;
        public float BulletAppearTimeAfterFire;
        public int BulletModelId;
        public float BulletUpFlyTime;
        public float BulletFlySpeed;
        /// <summary>
        /// Attackers and defenders each get their own bullet flight angle.
        /// </summary>
        public float AttackerBulletFlyAngle;
        public float DefenderBulletFlyAngle;
        public float BulletApFlyTime;
        public float ShangHaiFuZiSartShowTime;
    }
}
