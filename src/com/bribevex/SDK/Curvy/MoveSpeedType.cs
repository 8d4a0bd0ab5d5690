namespace com.bribevex.SDK.Curvy
{
    /// <summary>
    /// SplineWalker的速度类型
    /// </summary>
    public enum MoveSpeedType
    {
        /// <summary> Speed为每秒移动的距离 </summary>
        FixedSpeed,

        /// <summary> 用WalkTime秒走完整条样条线 </summary>
        FixedTime,

        /// <summary> Speed为每秒走完样条线的N倍(1为一秒走完) </summary>
        SpeedN
    }
}
