using System.Collections.Generic;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
    /// <summary> 双向字典. </summary>
    public interface ITwoWayDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        /// <summary> 包含值. </summary>
        /// <param name="value">.</param>
        /// <returns>Existed or not.</returns>
        bool ContainsValue(TValue value);

        /// <summary> 根据值反向移除键值对，如果存在多个该键值，只移除最先添加的. </summary>
        bool RemoveValue(TValue value);

        /// <summary> 根据值反查键. </summary>
        bool TryGetKey(TValue value, out TKey key);
    }
}
