namespace com.bribevex.Common
{
    /// <summary>
    /// Each member is a distinct power of two, so members can be OR-ed into a mask; for example, HP
    /// | Name = 24. All is its own bit, 1024, not the union of the others.
    /// </summary>
    public enum TankDataType
    {
        /// <summary> 无效枚举值. </summary>
        Invalid = 0,
        
        /// <summary> 战斗文字. </summary>
        CombatText = 2,
        
        /// <summary> 销毁. </summary>
        Destroy = 4,
        
        /// <summary> 血量. </summary>
        HP = 8,
        
        /// <summary> 名字. </summary>
        Name = 16,
        
        /// <summary> 状态. </summary>
        State = 32,
    
        /// <summary> 推进. </summary>
        TuiJin = 64,
        
        /// <summary> 装甲. </summary>
        Blindage = 128,
        
        /// <summary> 动作执行. </summary>
        ReportAction = 256,
        
        /// <summary> 选择. </summary>
        SelectSkill = 512,

        /// <summary> 所有信息 </summary>
        All = 1024,
    }
}
