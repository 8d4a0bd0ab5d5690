namespace com.bribevex.Common
{
    /// <summary>
    /// 相同SortingLayer，相同order 深度一致优先级就会错乱问题.
    /// 整理后才看到较少的显示错乱.
    /// #添加 设置分层DefaultPlus 至 DefaultPlus7.
    /// </summary>
    public enum SortingLayerType
    {
        /// <summary> 负层. </summary>
        Lowest = -100,

        /// <summary> 地形. </summary>
        Terrain = -5,

        /// <summary> UI 远景，使用此层必须从前先找相同SortingLayer的SortingOrder. </summary>
        UILowest = -4,

        /// <summary> UI 背景占用，使用此层必须从后找找相同SortingLayer的SortingOrder. </summary>
        UIBackground = -3,

        /// <summary> UI 背景占用+1. </summary>
        UIBackgroundPlus1 = -2,

        /// <summary> UI 背景占用+2 这些分层有+1，Unity默认最小大于-2，所以-3，最终统一整理到0~14. </summary>
        UIBackgroundPlus2 = -1,

        /// <summary> 默认 场景光效的分层(河流，树木，桥梁). </summary>
        Default = 0,

        /// <summary>
        /// Implicit values 1..10. Anything appended after DefaultPlus10 takes 11..19 before
        /// UIForeground at 20.
        /// </summary>
        DefaultPlus1, 

        DefaultPlus2, 

        DefaultPlus3,

        DefaultPlus4,

        DefaultPlus5,

        DefaultPlus6,

        DefaultPlus7,

        DefaultPlus8,

        DefaultPlus9,

        DefaultPlus10,

        /// <summary> UI 前景占用. </summary>
        UIForeground = 20,

        /// <summary> UI 前景占用+1. </summary>
        UIForegroundPlus1, 

        /// <summary> UI 前景占用+1，这些分层有+1，Unity默认最小大于1，所以21~39，最终统一整理到16~31. </summary>
        UIForegroundPlus2,

        /// <summary> UI 顶端. </summary>
        UITop = 30, 

        /// <summary> UI 顶端+1. </summary>
        UITopPlus1,

        /// <summary> UI 高亮. </summary>
        UIHighlight = 40, 

        /// <summary> 正层. </summary>
        Highest = 100, 

        /// <summary> 3D默认. </summary>
        Default3D = 101,

        /// <summary> 3D默认+1. </summary>
        DefaultPlus13D, 

        /// <summary>
        /// Evaluates to 103, one past DefaultPlus13D. It is not the member count, and several
        /// members are negative.
        /// </summary>
        Count,
    }
}
