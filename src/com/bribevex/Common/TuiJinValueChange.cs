namespace com.bribevex.Common
{
    /// <summary> 推进值变化类型. </summary>
    public enum TuiJinValueChange
    {
        /// <summary> 推进. </summary>
        TuiJin = 0,

        /// <summary> 进入战场. </summary>
        Entrance = 1,

        /// <summary> 回合. </summary>
        Round = 2,

        /// <summary> 死亡. </summary>
        Dead = 3,
    }
}
