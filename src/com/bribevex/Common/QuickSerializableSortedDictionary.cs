/*
 * Keeps keys and values in two parallel serialized lists sorted by key, so Unity can store them
 * and lookups can binary-search. Every access goes through EnsureSorted, which repairs order and
 * list lengths after deserialization. Add and Remove keep the lists sorted themselves and then
 * mark them as sorted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// Serializable dictionary kept sorted by key, looked up by binary search
    /// </summary>
    [Serializable]
    public abstract class QuickSerializableSortedDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        /// <summary>
        /// Strings use ordinal comparison so the order does not shift with culture; Sort and
        /// BinarySearch must share this one comparer.
        /// </summary>
        private static readonly IComparer<TKey> s_Comparer = typeof(TKey) == typeof(string)
            ? (IComparer<TKey>)StringComparer.Ordinal
            : Comparer<TKey>.Default;

        [SerializeField] private List<TKey> _keys = new List<TKey>();
        [SerializeField] private List<TValue> _values = new List<TValue>();
        /// <summary>
        /// Not serialized, so it is zero after loading, and the next access re-sorts any non-empty
        /// lists.
        /// </summary>
        [NonSerialized] private int _sortedCount;

        /// <summary>
        /// Reads the raw key list, so before the first sorted access it can count keys that have no
        /// matching value.
        /// </summary>
        public int Count => _keys?.Count ?? 0;

        public void Add(TKey key, TValue value)
        {
            var index = IndexOf(key);
            if (index >= 0)
            {
                _values[index] = value;
                return;
            }

            // BinarySearch returned the complement of the insertion point: keys [2,5] and key 3
            // give ~1, so both lists insert at index 1.
            _keys.Insert(~index, key);
            _values.Insert(~index, value);
            _sortedCount = _keys.Count;
        }

        public bool Remove(TKey key)
        {
            var index = IndexOf(key);
            if (index < 0)
                return false;

            _keys.RemoveAt(index);
            _values.RemoveAt(index);
            _sortedCount = _keys.Count;
            return true;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            var index = IndexOf(key);
            value = index >= 0 ? _values[index] : default;
            return index >= 0;
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            EnsureSorted();
            for (int i = 0; i < _keys.Count; i++)
                yield return new KeyValuePair<TKey, TValue>(_keys[i], _values[i]);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private int IndexOf(TKey key)
        {
            EnsureSorted();
            return _keys.BinarySearch(key, s_Comparer);
        }

        // 反序列化后的键值表可能未排序或长度不一致，首次使用时整理
        private void EnsureSorted()
        {
            if (_sortedCount == _keys.Count && _keys.Count == _values.Count)
                return;

            // Unmatched tail items are dropped, so 3 keys with 2 values keep the first two pairs.
            // Duplicate keys survive the sort, and lookups hit whichever one the search reaches.
            var count = Math.Min(_keys.Count, _values.Count);
            var keys = _keys.GetRange(0, count).ToArray();
            var values = _values.GetRange(0, count).ToArray();
            Array.Sort(keys, values, s_Comparer);
            _keys.Clear();
            _values.Clear();
            _keys.AddRange(keys);
            _values.AddRange(values);
            _sortedCount = count;
        }
    }
}
