/*
 * Stores a jagged two-dimensional array as one flat list of values plus a list of row lengths, a
 * layout Unity can serialize. Row i occupies a contiguous slice of _values that starts at the sum
 * of the lengths of rows 0 to i-1. Every row operation first computes that start with a prefix
 * sum, then inserts, removes or reads inside the slice and adjusts _counts[i]. The sum of _counts
 * is expected to equal the length of _values, and Clone gives the copy its own two lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Common
{
    public abstract class Serializable2DArray<T> : ICloneable
    {
        /// <summary>
        /// Concatenation of all rows in row order; element j of row i sits at flat index start(i) +
        /// j.
        /// </summary>
        [SerializeField] private List<T> _values = new List<T>();
        /// <summary>
        /// Length of each row; the number of entries is the number of rows.
        /// </summary>
        [SerializeField] private List<int> _counts = new List<int>();
        public int OneDCount => _counts.Count;

        public void Clear()
        {
            _values.Clear();
            _counts.Clear();
        }

        /// <summary>
        /// Adds empty rows or removes rows at the end. Removed rows are the last ones, so their
        /// values lie at the tail of _values, and Resize is then asked to bring the flat list to
        /// the new total of the counts.
        /// </summary>
        public void Resize1D(int count)
        {
            var lastCount = OneDCount;
            for (int i = count; i < lastCount; i++)
                Pop1D();
            for (int i = lastCount; i < count; i++)
                Push1D();

            var newTotalCount = CalcTotalCount();
            if (newTotalCount != SingleDCount)
                _values.Resize(newTotalCount, () => default);
        }

        public void Push1D()
        {
            _counts.Add(0);
        }

        public void Pop1D()
        {
            if (OneDCount <= 0)
                return;
            _counts.RemoveAt(OneDCount - 1);
        }

        public void Resize2D(int i, int count)
        {
            // Grows row i with default values or pops its last elements. An out-of-range i has
            // count 0 and Push2D ignores it, so nothing changes.
            var lastCount = Get2DCount(i);
            for (int j = count; j < lastCount; j++)
                Pop2D(i);
            for (int j = lastCount; j < count; j++)
                Push2D(i, default);
        }

        public int Get2DCount(int i)
        {
            if (i < 0 || i >= OneDCount)
                return 0;
            return _counts[i];
        }

        /// <summary>
        /// O(i) prefix sum that returns -1 for an out-of-range row. Example: counts [2, 0, 3] give
        /// a start of 2 for row 1 and also for row 2.
        /// </summary>
        private int Get2DStartIndex(int i)
        {
            if (i < 0 || i >= OneDCount)
                return -1;
            int startIndex = 0;
            for (int j = 0; j < i; j++)
                startIndex += _counts[j];
            return startIndex;
        }

        public void Push2D(int i, T value)
        {
            var startIndex = Get2DStartIndex(i);
            if (startIndex < 0 || startIndex > _values.Count) return;

            // Inserts right after the last element of row i, shifting later rows one place right.
            // Example: with counts [2, 1] and three values, Push2D(0, x) inserts at 0 + 2 = 2,
            // ahead of row 1's value, and the counts become [3, 1].
            var index = _values.Count == startIndex ? startIndex : (startIndex + Get2DCount(i));
            _values.Insert(index, value);
            _counts[i]++;
        }

        public void Pop2D(int i)
        {
            var count = Get2DCount(i);
            if (count <= 0)
                return;

            var startIndex = Get2DStartIndex(i);
            if (startIndex < 0 || startIndex > _values.Count)
                return;

            // Index of the row's last element; later rows shift left by one.
            var index = startIndex + count - 1;
            _values.RemoveAt(index);
            _counts[i]--;
        }

        /// <summary>
        /// 移除指定的元素
        /// </summary>
        /// <param name="i">1维下标</param>
        /// <param name="j">2维下标</param>
        public void RemoveAt(int i, int j)
        {
            if (Get2DCount(i) <= 0)
                return;

            var startIndex = Get2DStartIndex(i);
            if (startIndex < 0 || startIndex > _values.Count)
                return;

            // j is checked against this row's length, so an index past the end never reaches into
            // the next row's elements.
            if (j < 0 || j >= Get2DCount(i))
                return;

            // 移动元素
            _values.RemoveAt(startIndex + j);
            // 更新计数数组
            _counts[i]--;
        }

        public List<T> Get1DValue(int i)
        {
            if (i < 0 || i >= OneDCount)
                return new List<T>();
            var startIndex = Get2DStartIndex(i);
            var count = Get2DCount(i);

            if (startIndex < 0 || startIndex > _values.Count || count <= 0)
                return new List<T>();

            // GetRange returns a new list, so editing the result does not change the array.
            // Invalid or empty rows also yield a fresh empty list.
            return _values.GetRange(startIndex, count);
        }

        public T Get2DValue(int i, int j)
        {
            // Out-of-range indices return default(T) instead of throwing, so a missing element
            // looks the same as a stored default.
            if (i < 0 || i >= OneDCount || j < 0 || j >= _counts[i])
                return default;

            var startIndex = Get2DStartIndex(i);
            if (startIndex < 0 || startIndex > _values.Count)
                return default;

            int index = startIndex + j;
            return _values[index];
        }

        public void Set2DValue(int i, int j, T value)
        {
            // Out-of-range writes are ignored without any error.
            if (i < 0 || i >= OneDCount || j < 0 || j >= _counts[i])
                return;

            var startIndex = Get2DStartIndex(i);
            if (startIndex < 0 || startIndex > _values.Count)
                return;

            int index = startIndex + j;
            _values[index] = value;
        }

        public int SingleDCount
        {
            get
            {
                if (_values == null)
                    return 0;
                return _values.Count;
            }
        }

        /// <summary>
        /// Flat access into the concatenated rows, ignoring row boundaries; out-of-range returns
        /// default.
        /// </summary>
        public T GetSingleD(int index)
        {
            if (_values == null || index < 0 || index >= _values.Count)
                return default;
            return _values[index];
        }

        public void SetSingleD(int index, T value)
        {
            if (_values == null || index < 0 || index >= _values.Count)
                return;
            _values[index] = value;
        }

        public object Clone()
        {
            // MemberwiseClone keeps the concrete subclass type. Both lists are then replaced with
            // copies so the clone changes independently, though reference-type elements are still
            // shared.
            var clone = (Serializable2DArray<T>)MemberwiseClone();
            clone._values = new List<T>(_values);
            clone._counts = new List<int>(_counts);
            return clone;
        }

        private int CalcTotalCount()
        {
            var totalCount = 0;
            foreach (var count in _counts)
                totalCount += count;
            return totalCount;
        }
    }
}
