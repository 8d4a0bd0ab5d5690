// Stand-in for Unity's UnityEngine.JsonUtility, handing on to Newtonsoft.Json with Unity's field rules (headless engine for .NET; not Unity's code).
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Serializes with Newtonsoft.Json but picks members as Unity does. It takes fields only,
    /// public or marked SerializeField, skipping readonly, NonSerialized and compiler-generated
    /// ones, and keeps the first field of each name going up the base classes.
    /// </summary>
    public static class JsonUtility
    {
        private sealed class UnityFieldResolver : DefaultContractResolver
        {
            // Unity writes a [Serializable] class by its fields even when it is enumerable; only arrays and List<T> are JSON arrays.
            protected override JsonContract CreateContract(Type objectType)
            {
                bool isList = objectType.IsArray || (objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(List<>));
                if (!isList && objectType.IsDefined(typeof(SerializableAttribute), false) && typeof(System.Collections.IEnumerable).IsAssignableFrom(objectType) && objectType != typeof(string))
                {
                    return CreateObjectContract(objectType);
                }
                return base.CreateContract(objectType);
            }

            // Unity makes a class that has no parameterless constructor without running any constructor.
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType && !objectType.IsAbstract && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                {
                    contract.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
                    contract.DefaultCreatorNonPublic = false;
                }
                return contract;
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                List<JsonProperty> result = new List<JsonProperty>();
                HashSet<string> names = new HashSet<string>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(flags))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
                        {
                            continue;
                        }
                        if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || !Cloner.IsSerializable(f.FieldType, 0) || !names.Add(f.Name))
                        {
                            continue;
                        }
                        JsonProperty p = CreateProperty(f, memberSerialization);
                        p.Readable = true;
                        p.Writable = true;
                        p.ValueProvider = new EmptyForNull(p.ValueProvider, f.FieldType);
                        result.Add(p);
                    }
                }
                return result;
            }
        }

        private sealed class EmptyForNull : IValueProvider
        {
            private readonly IValueProvider m_Inner;
            private readonly Type m_Type;

            public EmptyForNull(IValueProvider inner, Type type)
            {
                m_Inner = inner;
                m_Type = type;
            }

            public object GetValue(object target)
            {
                object value = m_Inner.GetValue(target);
                if (value != null)
                {
                    return value;
                }
                if (m_Type == typeof(string))
                {
                    return "";
                }
                if (m_Type.IsArray)
                {
                    return Array.CreateInstance(m_Type.GetElementType(), 0);
                }
                // A null field of any other class type is still written as null, whereas Unity
                // writes an instance with default field values.
                return m_Type.IsGenericType && m_Type.GetGenericTypeDefinition() == typeof(List<>) ? Activator.CreateInstance(m_Type) : null;
            }

            public void SetValue(object target, object value)
            {
                m_Inner.SetValue(target, value);
            }
        }

        private static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldResolver(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore
        };

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            // A top-level array is written as a JSON array here, whereas Unity writes "{}" for it.
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);
        }

        public static T FromJson<T>(string json)
        {
            object result = FromJson(json, typeof(T));
            return result == null ? default(T) : (T)result;
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            return JsonConvert.DeserializeObject(json, type, s_Settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null)
            {
                return;
            }
            JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings);
        }
    }
}
