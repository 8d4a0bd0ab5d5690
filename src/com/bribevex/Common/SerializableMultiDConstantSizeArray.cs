/*
 * Holds an N-dimensional array of fixed shape in one flat array that Unity can serialize. The
 * constructor fixes the dimension sizes and allocates their product. GetValue and SetValue turn an
 * index tuple into a row-major flat index through GetIndex, and on a bad tuple they log an error
 * instead of throwing.
 */
using System;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 固定大小的多维数组容器
    /// </summary>
    /// <typeparam name="T">类型</typeparam>
    [Serializable]
    public abstract class SerializableMultiDConstantSizeArray<T> : ICloneable
    {
        [SerializeField] private T[] _values;
        [SerializeField] private int[] _multiDCount;
        private int DCount => _multiDCount?.Length ?? 0;

        protected SerializableMultiDConstantSizeArray(int[] multiDCount)
        {
            if (multiDCount == null || multiDCount.Length == 0)
                return;
            // Copied so later changes to the caller's array do not change the shape.
            _multiDCount = (int[])multiDCount.Clone();

            // The flat length is the product of all sizes, so [2, 3, 4] gives 24, and any zero
            // size gives an empty array.
            int len = 1;
            foreach (var dCount in multiDCount)
                len *= dCount;
            _values = new T[len];
        }

        public void Clear()
        {
            for (int i = 0; i < _values.Length; i++)
                _values[i] = default;
        }

        public T GetValue(params int[] indexParams)
        {
            var index = GetIndex(indexParams);
            if (_values == null || index < 0 || index >= _values.Length)
            {
                LogManager.LogError("Invalid param ", indexParams);
                return default;
            }

            return _values[index];
        }

        public void SetValue(T value, params int[] indexParams)
        {
            var index = GetIndex(indexParams);
            if (_values == null || index < 0 || index >= _values.Length)
            {
                LogManager.LogError($"Invalid param ", indexParams);
                return;
            }

            _values[index] = value;
        }

        public object Clone()
        {
            var clone = (SerializableMultiDConstantSizeArray<T>)MemberwiseClone();
            // Only _values is copied; the clone shares _multiDCount with the original through
            // MemberwiseClone.
            clone._values = (T[])_values?.Clone();
            return clone;
        }

        private int GetIndex(params int[] indexParams)
        {
            if (_multiDCount == null || indexParams.Length != DCount)
            {
                LogManager.LogError("Mismatch d count param count ", indexParams.Length, " while d count ", DCount);
                return -1;
            }

            int index = 0;
            int multiple = 1;
            // Row-major order, so the last dimension varies fastest, and multiple is the product
            // of the sizes after dIndex. Example: sizes [2, 3, 4] and indices (1, 2, 3) give 3*1 +
            // 2*4 + 1*12 = 23.
            for (int dIndex = DCount - 1; dIndex >= 0; --dIndex)
            {
                // Each index must fit its own dimension; without this check an overflowing index
                // would land in another cell.
                if (indexParams[dIndex] < 0 || indexParams[dIndex] >= _multiDCount[dIndex])
                {
                    LogManager.LogError("Invalid param ", indexParams);
                    return -1;
                }
                index += indexParams[dIndex] * multiple;
                multiple *= _multiDCount[dIndex];
            }

            return index;
        }
    }
}
