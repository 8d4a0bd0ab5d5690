namespace com.bribevex.Context
{
    /// <summary>
    /// 上下文渐变标注.
    /// </summary>
    /// <remarks>
    /// 在 <see cref="Context.Command.UI.ContextViewCommand">使用.
    /// </remarks>
    public enum ContextTag : int {
        /// <summary> 标注为遮罩. </summary>
        SceneMask = 0
    }
}
