namespace com.bribevex.Common
{
    /// <summary>
    /// 归属标记.
    /// </summary>
    /// <remarks>
    /// <see cref="http://docs.unity3d.com/Manual/Tags.html">
    /// </remarks>
    public enum Tag {
        /// <summary>
        /// Untagged and MainCamera match Unity's built-in tag names, and the others are project
        /// tags.
        /// </summary>
        Untagged = 0, 
        MainCamera = 1, 
        UIRoot = 2, 
        ColliderTrigger = 3, 
    }
}
