namespace com.bribevex.Common
{
    /// <summary> 升级类型. </summary>
    public enum PatchType
    {
        /// <summary> 全部. </summary>
        All = 0,

        /// <summary> 只更新资源文件. </summary>
        OnlyResource = 1,

        /// <summary> 只更新代码. </summary>
        OnlyCode = 2,

        /// <summary> 只更新数据. </summary>
        OnlyData = 3,
    }
}
