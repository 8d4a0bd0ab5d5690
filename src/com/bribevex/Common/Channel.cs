namespace com.bribevex.Common
{
    /// <summary> 渠道. </summary>
    public enum Channel
    {
        /// <summary>
        /// Numbering starts at 1, so a zero-initialized Channel matches no member.
        /// </summary>
        Default = 1, 

        UC = 2, 

        TAP = 3, 

        /// <summary> 4399渠道. </summary>
        YiJie4399 = 4, 

        DefaultB = 5,

        /// <summary> 360-游戏. </summary>
        YiJie360 = 6,

        /// <summary> 金立SDK. </summary>
        YiJie_JinLi = 7,
        
        /// <summary> 当乐SDK. </summary>
        YiJie_Dl = 8,

        /// <summary> IOS端 这里先用一万以上的编号，具体编号以后再写. </summary>
        IOSDefault = 10000,
    }
}
