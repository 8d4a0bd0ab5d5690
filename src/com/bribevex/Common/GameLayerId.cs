namespace com.bribevex.Common
{
    /// <summary>
    /// 层号（int），取自Layer
    /// </summary>
    public static class GameLayerId
    {
        /// <summary>
        /// Declared const so it can be used in switch cases and attribute arguments.
        /// </summary>
        public const int UI = (int)Layer.UI;
    }
}
