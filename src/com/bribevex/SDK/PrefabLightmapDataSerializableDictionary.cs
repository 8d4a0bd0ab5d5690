using System;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 预设资源路径 -> 预设烘焙图数据
    /// </summary>
    [Serializable]
    public class PrefabLightmapDataSerializableDictionary : SerializableDictionary<string, PrefabLightmapData>
    {
    }
}
