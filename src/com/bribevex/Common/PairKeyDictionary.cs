/*
 * Maps a pair of keys to one value by wrapping both keys in a PowerCollections Pair and storing it
 * in an ordinary Dictionary, so a lookup matches only when both parts are equal.
 */
using System.Collections.Generic;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
    /// <summary> 双键字典. </summary>
    public class PairKeyDictionary<TKey1, TKey2, TValue> : IPairKeyDictionary<TKey1, TKey2, TValue>
    {
        private readonly Dictionary<Pair<TKey1, TKey2>, TValue> _values = new Dictionary<Pair<TKey1, TKey2>, TValue>();

        public TValue this[TKey1 key1, TKey2 key2]
        {
            // Throws KeyNotFoundException when the pair is absent; TryGetValue is the way to probe
            // without throwing.
            get { return _values[new Pair<TKey1, TKey2>(key1, key2)]; }
        }

        public ICollection<Pair<TKey1, TKey2>> Keys
        {
            get { return _values.Keys; }
        }

        public void AddAll(IPairKeyDictionary<TKey1, TKey2, TValue> propDic)
        {
            foreach (var key in propDic.Keys)
            {
                // Entries already present here under the same pair are overwritten with the other
                // dictionary's values.
                Add(key.First, key.Second, propDic[key.First, key.Second]);
            }
        }

        public bool TryGetValue(TKey1 k1, TKey2 k2, out TValue value)
        {
            return _values.TryGetValue(new Pair<TKey1, TKey2>(k1, k2), out value);
        }

        public void Add(TKey1 k1, TKey2 k2, TValue value)
        {
            // Uses indexer assignment, so adding an existing pair replaces its value instead of
            // throwing.
            _values[new Pair<TKey1, TKey2>(k1, k2)] = value;
        }

        public bool Remove(TKey1 k1, TKey2 k2)
        {
            return _values.Remove(new Pair<TKey1, TKey2>(k1, k2));
        }
    }
}
