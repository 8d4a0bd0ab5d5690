namespace com.bribevex.Common
{
    /// <summary> 入口. </summary>
    public enum Entrance
    {
        /// <summary> 游戏. </summary>
        Game, 

        /// <summary> 数值编辑器. </summary>
        EditorBuilder, 
    }
}
