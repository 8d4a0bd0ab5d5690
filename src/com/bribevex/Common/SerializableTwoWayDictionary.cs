/*
 * Keeps key/value pairs in two parallel lists that Unity can serialize, and implements
 * ITwoWayDictionary so pairs can be found by key or by value. Both directions use linear IndexOf
 * scans in insertion order. Values need not be unique, so reverse lookups and RemoveValue act on
 * the first pair holding the value. Add overwrites the value of an existing key, so keys added
 * through this class stay unique.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// Serializable dictionary - Only one dictionary can serialize at a time
    /// </summary>
    [Serializable]
    public abstract class SerializableTwoWayDictionary<TKey, TValue> : ITwoWayDictionary<TKey, TValue>
    {
        [SerializeField] private List<TKey> _keys = new List<TKey>();
        [SerializeField] private List<TValue> _values = new List<TValue>();

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // Yields pairs in insertion order and stops at the shorter list if the lengths ever
            // differ.
            for (int i = 0; i < _keys.Count && i < _values.Count; i++)
                yield return new KeyValuePair<TKey, TValue>(_keys[i], _values[i]);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            _keys.Clear();
            _values.Clear();
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            // A pair matches only if the key exists and its stored value is equal by
            // object.Equals.
            return TryGetValue(item.Key, out var value) && object.Equals(value, item.Value);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            // Writes Count pairs starting at arrayIndex; the array must have room, or the indexing
            // throws.
            foreach (var pair in this)
                array[arrayIndex++] = pair;
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // The whole pair must match, so a key mapped to a different value is left in place.
            if (!Contains(item))
                return false;
            Remove(item.Key);
            return true;
        }

        public int Count => _keys?.Count ?? 0;
        /// <summary>
        /// The setter is private and never called in this class, so the value stays false.
        /// </summary>
        public bool IsReadOnly { get; private set; }

        public void Add(TKey key, TValue value)
        {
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
            return index >= 0 && index < _keys.Count;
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
            if (index < 0 || index >= _keys.Count)
                return false;

            value = _values[index];
            return true;
        }

        public TValue this[TKey key]
        {
            get
            {
                TryGetValue(key, out var value);
                return value;
            }

            set => Add(key, value);
        }

        /// <summary>
        /// Exposes the live lists; adding or removing through them bypasses the pairing kept by the
        /// other methods.
        /// </summary>
        public ICollection<TKey> Keys => _keys;
        public ICollection<TValue> Values => _values;

        public bool ContainsValue(TValue value)
        {
            var index = _values.IndexOf(value);
            return index >= 0 && index < _values.Count;
        }

        public bool RemoveValue(TValue value)
        {
            var index = _values.IndexOf(value);
            if (index < 0 || index >= _values.Count)
                return false;

            _keys.RemoveAt(index);
            _values.RemoveAt(index);
            return true;
        }

        /// <summary>
        /// Returns the key of the first pair whose value equals value. Example: pairs (a, x) then
        /// (b, x) give a.
        /// </summary>
        public bool TryGetKey(TValue value, out TKey key)
        {
            key = default;
            var index = _values.IndexOf(value);
            if (index < 0 || index >= _values.Count)
                return false;

            key = _keys[index];
            return true;
        }
    }

    /// <summary>
    /// Closes the generic type over string keys and values so a field can use a concrete
    /// serializable type.
    /// </summary>
    [Serializable]
    public class StringSerializableTwoWayDictionary : SerializableTwoWayDictionary<string, string>
    {
    }
}
