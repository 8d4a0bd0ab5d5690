namespace com.bribevex.SDK
{
    /// <summary>
    /// 流光贴图的移动方向
    /// </summary>
    public enum MoveDirection
    {
        /// <summary>
        /// Horizontal is 0 and Vertical is 1, so reordering these changes the numeric values.
        /// </summary>
        Horizontal,
        Vertical
    }
}
