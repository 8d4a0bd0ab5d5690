namespace com.bribevex.Context.Game.SharpPuzzle
{
    /// <summary>
    /// Create is 0, so a zero-initialized state reads as scene initialization.
    /// </summary>
    public enum GameState
    {
        /// <summary> 场景初始化. </summary>
        Create = 0, 

        /// <summary> 战斗执行状态. </summary>
        Auto = 1, 

        /// <summary> 等待输入，等待开始执行，战斗初始化或者动作完成进入. </summary>
        Idle = 2, 

        /// <summary> 输入，玩家或者某种感应操作. </summary>
        Handle = 3,
    }
}
