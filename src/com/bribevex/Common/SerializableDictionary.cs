/*
 * Keeps a dictionary as two parallel lists, where the value for _keys[n] is _values[n], so Unity
 * can serialize it. Each lookup is a linear IndexOf over the keys, so cost grows with Count. A
 * found index is only accepted when it is also valid in _values.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// Serializable dictionary - Only one dictionary can serialize at a time
    /// </summary>
    [Serializable]
    public abstract class SerializableDictionary<TKey, TValue>
    {
        [SerializeField] private List<TKey> _keys = new List<TKey>();
        [SerializeField] private List<TValue> _values = new List<TValue>();

        public void Clear()
        {
            _keys.Clear();
            _values.Clear();
        }

        public TValue this[TKey key]
        {
            get
            {
                // A missing key yields default(TValue) rather than an exception.
                TryGetValue(key, out var value);
                return value;
            }
            // Setting through the indexer overwrites an existing key or appends a new pair.
            set => Add(key, value);
        }

        public int Count => _keys?.Count ?? 0;
        /// <summary>
        /// Keys and Values return the live lists, so changing them directly changes the dictionary
        /// and can put the two lists out of step.
        /// </summary>
        public List<TKey> Keys => _keys;
        public List<TValue> Values => _values;

        public void Add(TKey key, TValue value)
        {
            // For an existing key the value is replaced in place and the order is kept; a new key
            // goes to the end.
            var index = _keys.IndexOf(key);
            if (index >= 0 && index < _values.Count)
            {
                _values[index] = value;
                return;
            }

            _keys.Add(key);
            _values.Add(value);
        }

        public bool ContainsKey(TKey key)
        {
            var index = _keys.IndexOf(key);
            return index >= 0 && index < _values.Count;
        }

        public bool Remove(TKey key)
        {
            var index = _keys.IndexOf(key);
            if (index < 0 || index >= _values.Count)
                return false;

            _keys.RemoveAt(index);
            _values.RemoveAt(index);
            return true;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            value = default;
            var index = _keys.IndexOf(key);
            if (index < 0 || index >= _values.Count)
                return false;

            value = _values[index];
            return true;
        }
    }
}
