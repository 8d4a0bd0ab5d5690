using System;

namespace com.bribevex.Common
{
    /// <summary>
    /// 副本关卡地图工具导出的配置（配置包中以 FuBen 开头的条目）
    /// </summary>
    [Serializable]
    public class FuBenStageMapToolsData : JsonData
    {
    }
}
