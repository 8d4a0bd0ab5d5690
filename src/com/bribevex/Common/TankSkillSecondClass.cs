namespace com.bribevex.Common
{
    /// <summary>
    /// Count = 5 is one past the last real class, 4. Keep it last and raise it when adding a class.
    /// </summary>
    public enum TankSkillSecondClass
    {
        /// <summary> 无效技能. </summary>
        Invalid = -1,

        /// <summary> 移动射击. </summary>
        YiDongSheJi = 0,

        /// <summary> 静止射击. </summary>
        JingZhiSheJi = 1,

        /// <summary> 绕后射击. </summary>
        RaoHouSheJi = 2,

        /// <summary> 隐藏装填. </summary>
        YinCangZhuangTian = 3,

        /// <summary> 瞄准装填. </summary>
        MiaoZhunZhuangTian = 4,

        /// <summary> 类型大小. </summary>
        Count = 5,
    }
}
