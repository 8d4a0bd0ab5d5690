using System;

namespace com.bribevex.Common
{
    /// <summary> 双向字典. </summary>
    [Serializable]
    public class TwoWayDictionary<TKey, TValue> : SerializableTwoWayDictionary<TKey, TValue>
    {
    }
}
