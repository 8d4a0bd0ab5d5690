// Stand-in for Wintellect.PowerCollections' Set, Pair, OrderedDictionary and MultiDictionary (own code on the BCL collections; not Wintellect's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Wintellect.PowerCollections
{
    public class Set<T> : HashSet<T>
    {
    }

    public struct Pair<TFirst, TSecond> : IEquatable<Pair<TFirst, TSecond>>
    {
        public TFirst First;
        public TSecond Second;

        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        public bool Equals(Pair<TFirst, TSecond> other)
        {
            return EqualityComparer<TFirst>.Default.Equals(First, other.First)
                && EqualityComparer<TSecond>.Default.Equals(Second, other.Second);
        }

        public override int GetHashCode() => HashCode.Combine(First, Second);
    }

    // Kept sorted by key; enumerates in key order.
    public class OrderedDictionary<TKey, TValue> : SortedDictionary<TKey, TValue>
    {
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }
    }

    public class MultiDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, ICollection<TValue>>>
    {
        private readonly Dictionary<TKey, List<TValue>> _values = new Dictionary<TKey, List<TValue>>();
        private readonly bool _allowDuplicateValues;

        public MultiDictionary(bool allowDuplicateValues)
        {
            _allowDuplicateValues = allowDuplicateValues;
        }

        // The values under the key (empty when there are none); a copy, so the dictionary may change while it is read.
        public ICollection<TValue> this[TKey key] =>
            _values.TryGetValue(key, out var list) ? new List<TValue>(list) : new List<TValue>();

        /// <summary>
        /// A flattened copy of every key's values, taken at the call; in PowerCollections, Values
        /// is a view that follows later changes to the dictionary.
        /// </summary>
        public ICollection<TValue> Values => _values.Values.SelectMany(list => list).ToList();

        public void Add(TKey key, TValue value)
        {
            if (!_values.TryGetValue(key, out var list))
            {
                list = new List<TValue>();
                _values.Add(key, list);
            }
            if (_allowDuplicateValues || !list.Contains(value))
            {
                list.Add(value);
            }
        }

        public bool ContainsKey(TKey key) => _values.ContainsKey(key);

        public bool Contains(TKey key, TValue value) => _values.TryGetValue(key, out var list) && list.Contains(value);

        public bool Remove(TKey key) => _values.Remove(key);

        public bool Remove(TKey key, TValue value)
        {
            if (!_values.TryGetValue(key, out var list) || !list.Remove(value))
            {
                return false;
            }
            if (list.Count == 0)
            {
                _values.Remove(key);
            }
            return true;
        }

        public void Clear()
        {
            _values.Clear();
        }

        public IEnumerator<KeyValuePair<TKey, ICollection<TValue>>> GetEnumerator()
        {
            foreach (var pair in _values)
            {
                yield return new KeyValuePair<TKey, ICollection<TValue>>(pair.Key, pair.Value);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
