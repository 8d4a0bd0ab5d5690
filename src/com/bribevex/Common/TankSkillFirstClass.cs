namespace com.bribevex.Common
{
    public enum TankSkillFirstClass
    {
        /// <summary> 无效技能. </summary>
        Invalid = -1,

        /// <summary> 推进类. </summary>
        TuiJin = 0,

        /// <summary> 射击类. </summary>
        SheJi = 1,

        /// <summary> 装填类. </summary>
        ZhuangTian = 2,

        /// <summary> 瞄准转向类. </summary>
        MiaoZhunZhuanXiang = 3,

        /// <summary> 冲撞类. </summary>
        ChongZhuang = 4,

        /// <summary> 掩护类. </summary>
        YanHu = 5,

        /// <summary> 隐藏类. </summary>
        YinCang = 6,

        /// <summary> 掩体类. </summary>
        YanTi = 7,

        /// <summary> 修理类. </summary>
        XiuLi = 8,

        /// <summary>
        /// Count is 9, one past XiuLi = 8, so it can size arrays indexed by class. Invalid at -1
        /// stays out of that range.
        /// </summary>
        Count = 9,
    }
}
