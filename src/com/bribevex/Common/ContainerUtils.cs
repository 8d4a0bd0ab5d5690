/*
 * Small array and list helpers, most of which treat a null source as empty instead of throwing.
 * They build a filled array, make filtered and deep copies, take the first item and check an
 * index.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    public static class ContainerUtils
    {
        /// <summary>
        /// creator runs once per slot, so count 3 gives three separate results; a negative count
        /// throws when the array is created.
        /// </summary>
        public static T[] NewArray<T>(int count, Func<T> creator)
        {
            var array = new T[count];
            for (int i = 0; i < count; i++)
            {
                array[i] = creator();
            }
            return array;
        }

        /// <summary>
        /// 复制为新列表，filter 为空时复制全部
        /// </summary>
        public static List<T> ToList<T>(this IEnumerable<T> source, Func<T, bool> filter)
        {
            var list = new List<T>();
            if (null == source)
            {
                return list;
            }
            foreach (var item in source)
            {
                if (null == filter || filter(item))
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Gives default(T) for both a null and an empty source, so for value types a first item of
        /// 0 looks the same as no item.
        /// </summary>
        public static T First<T>(IEnumerable<T> source)
        {
            if (null != source)
            {
                foreach (var item in source)
                {
                    return item;
                }
            }
            return default(T);
        }

        public static List<T> DeepCopyList<T>(List<T> source) where T : class, ICopyInterface
        {
            if (null == source)
            {
                return null;
            }
            var list = new List<T>(source.Count);
            foreach (var item in source)
            {
                // Null items stay null, and a DeepCopy result that is not a T also becomes null
                // through the as cast.
                list.Add(null == item ? null : item.DeepCopy() as T);
            }
            return list;
        }

        /// <summary>
        /// False for a null list or a negative index; with Count 3, index 2 is in range and index 3
        /// is not.
        /// </summary>
        public static bool IsInOfRange<T>(this IList<T> list, int index)
        {
            return null != list && index >= 0 && index < list.Count;
        }
    }
}
