/*
 * Generic enum helpers built on System.Enum, plus short type-name accessors.
 */
using System;

namespace com.bribevex.Common
{
    public static class TypeUtils
    {
        /// <summary>
        /// 枚举的无效值 -1
        /// </summary>
        public static T GetEnumInvalid<T>() where T : struct
        {
            // Enum.ToObject accepts values with no named member, so the result need not be a
            // defined value.
            return (T)Enum.ToObject(typeof(T), MathUtils.IntInvalid);
        }

        public static bool IsEnumDefined<T>(this T value) where T : struct
        {
            return Enum.IsDefined(typeof(T), value);
        }

        public static int GetEnumCount<T>() where T : struct
        {
            return Enum.GetValues(typeof(T)).Length;
        }

        public static void ForeachEnum<T>(Action<T> action) where T : struct
        {
            // Visits values in the order Enum.GetValues returns them, which is sorted by value.
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                action(value);
            }
        }

        public static string GetTypeNameWithoutNamespace(Type type)
        {
            // Type.Name keeps the generic arity marker, so List<int> gives "List`1"; a null type
            // gives an empty string.
            return null == type ? string.Empty : type.Name;
        }

        public static string GetTypeNameWithoutNamespace<T>()
        {
            return typeof(T).Name;
        }
    }
}
