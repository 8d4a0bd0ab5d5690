namespace com.bribevex.Common
{
    /// <summary> 战斗类型. </summary>
    public enum StageBattleType
    {
        /// <summary> 玩家vs怪物. </summary>
        Pve,

        /// <summary> 玩家vs玩家. </summary>
        Pvp,
    }
}
