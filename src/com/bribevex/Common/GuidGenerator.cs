/*
 * Hands out GUIDs with a separate running serial for each ObjectType, stored in one dictionary.
 * GenerateGUID increments the serial and shifts the type above it by GUID.TypeShift. Both methods
 * lock the same object, so concurrent calls never get the same serial.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    /// <summary>
    /// GUID生成器：每种ObjectType各自递增序号
    /// </summary>
    public class GuidGenerator
    {
        private readonly Dictionary<ObjectType, ulong> _serials = new Dictionary<ObjectType, ulong>();

        private readonly object _lock = new object();

        // 为每种类型准备序号；已发出的序号保留，避免与存活对象重复
        public void Init()
        {
            lock (_lock)
            {
                foreach (ObjectType objectType in Enum.GetValues(typeof(ObjectType)))
                {
                    if (!_serials.ContainsKey(objectType))
                    {
                        _serials.Add(objectType, 0);
                    }
                }
            }
        }

        public ulong GenerateGUID(ObjectType objectType)
        {
            lock (_lock)
            {
                ulong serial;
                // A type missing from the dictionary reads as 0, so GenerateGUID still works
                // before Init.
                _serials.TryGetValue(objectType, out serial);
                // The first call for a type gives serial 1, for example type 3 becomes (3 << 56) |
                // 1. After SerialMask it wraps to 1, skipping 0, which GUID.IsValid rejects.
                serial = serial >= GUID.SerialMask ? 1 : serial + 1;
                _serials[objectType] = serial;
                return ((ulong)objectType << GUID.TypeShift) | serial;
            }
        }
    }
}
