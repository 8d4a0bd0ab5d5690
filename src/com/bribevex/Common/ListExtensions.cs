/*
 * Adds Resize to List<T>: extra items are removed from the end, and missing ones are appended from
 * create, or default(T) when create is null. A negative count throws from RemoveRange.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    public static class ListExtensions
    {
        /// <summary>
        /// 调整列表长度：多出的移除，不足的用 create 生成补齐
        /// </summary>
        public static void Resize<T>(this List<T> list, int count, Func<T> create)
        {
            if (count < list.Count)
            {
                list.RemoveRange(count, list.Count - count);
                return;
            }

            while (list.Count < count)
            {
                list.Add(create != null ? create() : default(T));
            }
        }
    }
}
