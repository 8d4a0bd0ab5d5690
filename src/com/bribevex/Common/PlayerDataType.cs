using System;

namespace com.bribevex.Common
{
    /// <summary> 玩家数据类型. </summary>
    [Flags]
    public enum PlayerDataType
    {
        /// <summary> 无效枚举值. </summary>
        Invalid = 0,
    }
}
