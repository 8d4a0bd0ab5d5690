namespace com.bribevex.Common
{
    public enum BuffType
    {
        /// <summary> 履带故障. </summary>
        LV_DAI_GU_ZHANG = 0, 

        /// <summary> 装甲损坏. </summary>
        ZHUANG_JIA_SUN_HUAI = 1, 

        /// <summary> 炮管故障. </summary>
        PAO_GUAN_GU_ZHANG = 2, 

        /// <summary>
        /// Fault kinds are numbered 0 to 7 without gaps, and CONFIG takes the next value, 8.
        /// </summary>
        DAI_YAO_JIA_GU_ZHANG = 3, 

        /// <summary> 发动机故障. </summary>
        FA_DONG_JI_GU_ZHANG = 4, 

        /// <summary> 炮塔故障. </summary>
        PAO_TA_GU_ZHUANG = 5, 

        /// <summary> 火控故障. </summary>
        HUO_KONG_GU_ZHUANG = 6, 

        /// <summary> 油箱损坏. </summary>
        YOU_XIANG_SUN_HUI = 7, 

        CONFIG = 8,
    }
}
