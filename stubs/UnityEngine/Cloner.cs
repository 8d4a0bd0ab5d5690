// Stand-in for Unity's Object.Instantiate: clones a GameObject hierarchy and copies serialized fields, remapping inner references (headless engine for .NET; not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (source == null)
            {
                return CloneAsset(original);
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> sources = new List<Component>();
            GameObject root = CloneTree(source, map, sources);
            root.name = source.name + "(Clone)";
            foreach (Component c in sources)
            {
                CopyComponent(c, (Component)map[c], map);
            }
            Transform t = root.m_Transform;
            if (setPose)
            {
                t.SetParent(parent, false);
                t.position = position;
                t.rotation = rotation;
            }
            else if (parent != null)
            {
                if (worldStays)
                {
                    Vector3 worldPos = source.m_Transform.position;
                    Quaternion worldRot = source.m_Transform.rotation;
                    t.SetParent(parent, false);
                    t.position = worldPos;
                    t.rotation = worldRot;
                }
                else
                {
                    t.SetParent(parent, false);
                }
            }
            root.m_ActiveSelf = source.m_ActiveSelf;
            if (root.activeInHierarchy)
            {
                EngineLoop.ActivateHierarchy(root);
            }
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject go = new GameObject(source.name, source.m_Transform is RectTransform, null);
            go.m_ActiveSelf = false;
            go.m_Placeholder = source.m_Placeholder;
            go.tag = source.tag;
            go.layer = source.layer;
            go.hideFlags = source.hideFlags;
            map[source] = go;
            Transform st = source.m_Transform;
            Transform dt = go.m_Transform;
            map[st] = dt;
            dt.m_LocalRotation = st.m_LocalRotation;
            dt.m_LocalScale = st.m_LocalScale;
            dt.m_LocalPosition = st.m_LocalPosition;
            RectTransform srt = st as RectTransform;
            if (srt != null)
            {
                RectTransform drt = (RectTransform)dt;
                drt.m_AnchoredPosition = srt.m_AnchoredPosition;
                drt.m_AnchorMin = srt.m_AnchorMin;
                drt.m_AnchorMax = srt.m_AnchorMax;
                drt.m_Pivot = srt.m_Pivot;
                drt.m_SizeDelta = srt.m_SizeDelta;
            }
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component copy = Component.Create(c.GetType(), go);
                go.m_Components.Add(copy);
                map[c] = copy;
                sources.Add(c);
            }
            foreach (Transform child in st.m_Children)
            {
                if (child.m_Destroyed)
                {
                    continue;
                }
                GameObject childCopy = CloneTree(child.m_GameObject, map, sources);
                childCopy.m_Transform.m_Parent = dt;
                dt.m_Children.Add(childCopy.m_Transform);
                childCopy.m_ActiveSelf = child.m_GameObject.m_ActiveSelf;
            }
            return go;
        }

        private static Object CloneAsset(Object original)
        {
            Object copy = original.CloneShallow();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static void CopyComponent(Component source, Component target, Dictionary<Object, Object> map)
        {
            Behaviour sb = source as Behaviour;
            if (sb != null)
            {
                ((Behaviour)target).m_Enabled = sb.m_Enabled;
            }
            Type stop = source is MonoBehaviour ? typeof(MonoBehaviour) : source is Behaviour ? typeof(Behaviour) : typeof(Component);
            CopyFields(source, target, source.GetType(), stop, map, 0);
        }

        private static void CopyFields(object source, object target, Type type, Type stop, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == s_EngineAssembly;
                foreach (FieldInfo f in t.GetFields(FieldFlags))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }
                    if (!IsSerializable(f.FieldType, 0) && !(engine && typeof(UnityEventBase).IsAssignableFrom(f.FieldType)))
                    {
                        continue;
                    }
                    f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
                }
            }
        }

        internal static bool IsSerializable(Type type, int depth)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && depth == 0 && IsSerializable(type.GetElementType(), 1);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return depth == 0 && IsSerializable(type.GetGenericArguments()[0], 1);
            }
            if (type.Assembly == s_EngineAssembly && type.IsValueType)
            {
                return true;
            }
            return !type.IsAbstract && !type.IsInterface && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null stays null in the clone here; Unity's serializer cannot store null for a
            // [Serializable] class field, so in Unity such a field comes back as a new default
            // instance.
            if (value == null)
            {
                return null;
            }
            Object uo = value as Object;
            if (!ReferenceEquals(uo, null))
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type type = value.GetType();
            if (value is UnityEventBase)
            {
                // The clone's event starts as a new, empty instance, so listeners set on the
                // original are lost; Unity copies an event's serialized persistent listeners to
                // the clone.
                return Activator.CreateInstance(type, true);
            }
            if (type.IsValueType || type == typeof(string) || depth > 10)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map, depth + 1));
                }
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate))
            {
                object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, type, typeof(object), map, depth + 1);
                return copy;
            }
            return value;
        }
    }
}
