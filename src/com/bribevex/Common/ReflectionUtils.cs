/*
 * Finds, by reflection, each member of a type that carries a given attribute, pairs it with each
 * attribute instance, and passes every pair to a caller's callback together with an object.
 * Lookups share a static cache keyed by the pair (type, attribute type). Two extension methods
 * create an instance of a type and call a static method by name, and log failures instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
    public static class ReflectionUtils
    {
        private static readonly PairKeyDictionary<Type, Type, List<Pair<MemberInfo, System.Attribute>>> s_ReflectionCache =
            new PairKeyDictionary<Type, Type, List<Pair<MemberInfo, System.Attribute>>>();

        /// <summary>
        /// 根据类型及自定义特性寻找对应成员
        /// 因为GetCustomAttribute()在Unity中使用的的话在构建服务器的agent时
        /// 会导致无法找到该特性，所以使用IsDefined()和GetCustomAttributes()两个函数相结合
        /// 完成有关查找
        /// </summary>
        private static List<Pair<MemberInfo, System.Attribute>> GetMemberInfoAndAttributePairs<T>(Type type, bool needCache) where T : Attribute
        {
            List<Pair<MemberInfo, System.Attribute>> ret;
            // A cached list is returned whenever one exists, even if this call passes needCache as
            // false. Callers get the shared list object itself.
            if (s_ReflectionCache.TryGetValue(type, typeof(T), out ret)) return ret;

            ret = new List<Pair<MemberInfo, System.Attribute>>(16);
            // Both instance and static members are scanned, public and non-public alike.
            var members = type.GetMembers(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            var attriType = typeof(T);

            for (var i = 0; i < members.Length; i++)
            {
                if (!System.Attribute.IsDefined(members[i], attriType)) continue;

                var attriArray = (T[])System.Attribute.GetCustomAttributes(members[i], attriType);
                // One pair is added per attribute instance, so a member with the same attribute
                // applied twice shows up twice.
                for (var j = 0; j < attriArray.Length; j++)
                {
                    ret.Add(new Pair<MemberInfo, System.Attribute>(members[i], attriArray[j]));
                }
            }

            // Without caching, each call scans the type again and builds a new list.
            if (needCache) s_ReflectionCache.Add(type, typeof(T), ret);
            return ret;
        }

        private static void HandleList<AttribyteType, MemberType>(object instance,
            Action<object, MemberType, AttribyteType> pro, List<Pair<MemberInfo, System.Attribute>> list)
            where AttribyteType : Attribute
            where MemberType : MemberInfo
        {
            foreach (var pair in list)
            {
                // Pairs reach the callback in the order the list holds them, and each member is
                // cast to the callback's member type.
                var memberInfo = (MemberType)pair.First;
                var attri = (AttribyteType)pair.Second;
                pro.Invoke(instance, memberInfo, attri);
            }
        }

        public static void ProcessStaticFieldWithCustomAttributes<T>(Type type, Action<object, FieldInfo, T> pro)
            where T : Attribute
        {
            var pairList = GetMemberInfoAndAttributePairs<T>(type, false);
            // The callback gets null as its instance here, as for static members.
            HandleList(null, pro, pairList);
        }

        /// <summary>
        /// 根据自定义特性处理指定实例内对应的成员.
        /// </summary>
        public static void ProcessMemberWithCustomAttribute<T, MemberType>(
            object instance, Action<object, MemberType, T> pro, bool needCache = true)
            where T : Attribute
            where MemberType : MemberInfo
        {
            // The instance's runtime type is scanned, not a declared type.
            var pairList = GetMemberInfoAndAttributePairs<T>(instance.GetType(), needCache);
            HandleList(instance, pro, pairList);
        }

        public static object New(this Type type, params object[] args)
        {
            try
            {
                // A null or empty argument array selects the parameterless constructor.
                if (args == null || args.Length == 0)
                {
                    return Activator.CreateInstance(type);
                }

                return Activator.CreateInstance(type, args);
            }
            catch (Exception e)
            {
                // Any exception, such as one for a missing matching constructor, is logged and
                // null is returned.
                LogManager.LogException(e);
                return null;
            }
        }

        public static void CallStaticFunction(this Type type, string methodName, params object[] args)
        {
            // The method is looked up by name alone; the arguments play no part in choosing it.
            var methodInfo = type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (null == methodInfo)
            {
                LogManager.LogError(type, "中找不到静态函数：", methodName);
                return;
            }

            methodInfo.Invoke(null, args);
        }
    }
}
