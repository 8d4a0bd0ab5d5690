/*
 * Reads table fields for a line index into the caller's variables through ref, with one Parse
 * overload per supported type. Each Parse returns an ITableSerializer, so reads can be chained
 * field after field.
 */
using UnityEngine;

namespace com.bribevex.Common
{
    public interface ITableSerializer
    {
        ITableSerializer Parse(int lineIndex, ref int value);

        ITableSerializer Parse(int lineIndex, ref uint value);

        ITableSerializer Parse(int lineIndex, ref bool value);

        ITableSerializer Parse(int lineIndex, ref long value);

        ITableSerializer Parse(int lineIndex, ref ulong value);

        ITableSerializer Parse(int lineIndex, ref float value);
        
        ITableSerializer Parse(int lineIndex, ref string value);

        ITableSerializer Parse(int lineIndex, ref string[] value);

        ITableSerializer Parse(int lineIndex, ref int[] value);

        ITableSerializer Parse(int lineIndex, ref float[] value);

        ITableSerializer Parse(int lineIndex, ref Vector3 value);

        ITableSerializer Parse(int lineIndex, ref Vector4 value);

        ITableSerializer Parse(int lineIndex, ref Color value);

        /// <summary>
        /// T has no constraint here, so the signature does not limit callers to enums despite the
        /// defualtEnumValue name.
        /// </summary>
        ITableSerializer Parse<T>(int lineIndex, ref T value, T defualtEnumValue);

        ITableSerializer Parse<T>(int lineIndex, ref T[] value, T defualtEnumValue);

        void SkipField(int lineIndex);
    }
}
