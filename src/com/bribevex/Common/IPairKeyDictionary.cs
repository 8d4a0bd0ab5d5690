/*
 * Contract for a map whose values are looked up by two keys together, with Keys returning each
 * stored combination as a PowerCollections Pair.
 */
using System.Collections.Generic;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
    public interface IPairKeyDictionary<TKey1, TKey2, TValue>
    {
        void AddAll(IPairKeyDictionary<TKey1, TKey2, TValue> propDic);

        TValue this[TKey1 key1, TKey2 key2] { get; }

        ICollection<Pair<TKey1, TKey2>> Keys { get; }

        bool TryGetValue(TKey1 k1, TKey2 k2, out TValue value);

        void Add(TKey1 k1, TKey2 k2, TValue value);

        bool Remove(TKey1 k1, TKey2 k2);
    }
}
