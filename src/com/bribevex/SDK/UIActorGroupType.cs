/*
 * Count sits last, so its value equals the number of groups above it, here 1.
 */
namespace com.bribevex.SDK
{
    /// <summary>
    /// UIView里动效盒子（TweenGroup）的分组
    /// </summary>
    public enum UIActorGroupType
    {
        Default,
        Count,
    }
}
