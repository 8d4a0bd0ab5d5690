namespace com.bribevex.Common
{
    /// <summary> UI数据类型. </summary>
    public enum UIDataType
    {
        /// <summary> 无效枚举值. </summary>
        Invalid    = 0,
        
        /// <summary> 战斗底栏-坦克选中. </summary>
        BattleTankView = 1 << 1,
    }
}
