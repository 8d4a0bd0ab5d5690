using System;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 预设实例ID -> 预设实例数据
    /// </summary>
    [Serializable]
    public class PrefabInstanceDataSerializableDictionary : SerializableDictionary<int, PrefabInstanceData>
    {
    }
}
