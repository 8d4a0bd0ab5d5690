// Stand-in for Unity's prefab assets: a prefab under src/Resources is a plain JSON description of its hierarchy (headless engine for .NET; not Unity's format).
// A node: {"name", "tag", "active", "components": ["Type" or {"type": "Type", "<field or property>": value}], "children": [nodes]}.
// A value {"ref": "Child/Path"} (or "Child/Path:Type") points at an object of the prefab; "" is the node itself.
// What the description leaves out behaves as on a blank placeholder prefab.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class PrefabFile
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static GameObject Load(string file, string name)
        {
            JObject root = JObject.Parse(File.ReadAllText(file));
            GameObject go = GameObject.CreatePlaceholder((string)root["name"] ?? name, null);
            var values = new List<KeyValuePair<Component, JObject>>();
            Build(go, root, values);
            foreach (KeyValuePair<Component, JObject> pair in values)
            {
                foreach (JProperty property in pair.Value.Properties())
                {
                    if (property.Name != "type")
                    {
                        Set(pair.Key, property.Name, property.Value, go.transform);
                    }
                }
            }
            return go;
        }

        private static void Build(GameObject go, JObject node, List<KeyValuePair<Component, JObject>> values)
        {
            if (node["tag"] != null)
            {
                go.tag = (string)node["tag"];
            }
            foreach (JToken component in node["components"] ?? new JArray())
            {
                JObject settings = component as JObject;
                Type type = FindType(settings != null ? (string)settings["type"] : (string)component);
                Component added = go.FindComponent(type) ?? go.AddComponent(type);
                SerializedDefaults(added);
                if (settings != null)
                {
                    values.Add(new KeyValuePair<Component, JObject>(added, settings));
                }
            }
            foreach (JObject child in node["children"] ?? new JArray())
            {
                Build(go.transform.Find((string)child["name"]).gameObject, child, values);
            }
            if (node["active"] != null && !(bool)node["active"])
            {
                go.SetActive(false);
            }
        }

        // As Unity's deserialization leaves them: a serialized string of a script is "" and a serialized array or list is empty, never null.
        internal static void SerializedDefaults(Component component)
        {
            // The walk stops at the first type with no namespace, so a script declared outside any
            // namespace gets none of these defaults here. Unity gives them to such scripts as
            // well.
            for (Type t = component.GetType(); t != null && t.Namespace != null && !t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(component) != null)
                    {
                        continue;
                    }
                    // Only strings and arrays get a value below, so a null serialized List<T>
                    // field stays null here, where Unity's deserialization gives it an empty list.
                    if (f.FieldType == typeof(string))
                    {
                        f.SetValue(component, "");
                    }
                    else if (f.FieldType.IsArray && Cloner.IsSerializable(f.FieldType, 0))
                    {
                        f.SetValue(component, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    }
                }
            }
        }

        private static void Set(Component target, string member, JToken value, Transform root)
        {
            Type type = target.GetType();
            FieldInfo field = null;
            PropertyInfo property = null;
            for (Type t = type; t != null && field == null && property == null; t = t.BaseType)
            {
                field = t.GetField(member, Members | BindingFlags.DeclaredOnly);
                property = field == null ? t.GetProperty(member, Members | BindingFlags.DeclaredOnly) : null;
            }
            Type valueType = field != null ? field.FieldType : property != null ? property.PropertyType : null;
            if (valueType == null)
            {
                throw new InvalidDataException("prefab: " + type.Name + " has no member " + member);
            }
            object converted = Convert(value, valueType, root);
            if (field != null)
            {
                field.SetValue(target, converted);
            }
            else
            {
                property.SetValue(target, converted);
            }
        }

        private static object Convert(JToken value, Type type, Transform root)
        {
            if (type.IsArray && value is JArray array)
            {
                Array result = Array.CreateInstance(type.GetElementType(), array.Count);
                for (int i = 0; i < array.Count; i++)
                {
                    result.SetValue(Convert(array[i], type.GetElementType(), root), i);
                }
                return result;
            }
            if (value is JObject reference && reference["ref"] != null)
            {
                string[] parts = ((string)reference["ref"]).Split(':');
                Transform node = parts[0].Length == 0 ? root : root.Find(parts[0]);
                if (type == typeof(GameObject))
                {
                    return node.gameObject;
                }
                return node.GetComponent(parts.Length > 1 ? FindType(parts[1]) : type);
            }
            return value.ToObject(type);
        }

        private static Type FindType(string name)
        {
            // the game's own copies first: the load context of this engine, then the rest of the process
            var assemblies = new List<Assembly>(AssemblyLoadContext.GetLoadContext(typeof(PrefabFile).Assembly).Assemblies);
            assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
            foreach (Assembly assembly in assemblies)
            {
                Type type = assembly.GetType(name) ?? assembly.GetType("UnityEngine." + name) ?? assembly.GetType("UnityEngine.UI." + name);
                if (type != null)
                {
                    return type;
                }
            }
            throw new InvalidDataException("prefab: no type " + name);
        }
    }
}
