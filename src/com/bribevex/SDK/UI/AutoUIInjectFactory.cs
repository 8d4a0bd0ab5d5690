/*
 * Fills a view's [AutoUIInject] fields with nodes found under the view's transform, converted to
 * each field's type. GetUIInject picks the root. Inject walks the cached field list, and Resolve
 * turns one path into a GameObject, Transform, component or nested IUIElementView. ResolveIndexed
 * repeats Resolve over numbered paths to fill arrays and Lists. Nested element views are injected
 * recursively with the same click handler, and every EventTriggerListener found gets that handler
 * attached. Failures are logged per field, and the remaining fields are still processed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 按 [AutoUIInject] 把视图字段绑定到其Transform下的节点/组件，
    /// 并把 EventTriggerListener 的点击接到视图的 OnClick
    /// </summary>
    public class AutoUIInjectFactory
    {
        /// <summary>
        /// DeclaredOnly, combined with the base-type walk in GetInjectFields, reaches private
        /// fields of every class in the hierarchy. A single lookup on the derived type would miss
        /// those.
        /// </summary>
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// Filled lazily per concrete type. The cached list is returned as is, so callers must not
        /// change it.
        /// </summary>
        private readonly Dictionary<Type, List<KeyValuePair<FieldInfo, AutoUIInjectAttribute>>> _fieldCache = new Dictionary<Type, List<KeyValuePair<FieldInfo, AutoUIInjectAttribute>>>();

        public void GetUIInject(object view)
        {
            if (null == view)
            {
                return;
            }
            Transform root = null;
            var component = view as Component;
            if (null != component)
            {
                root = component.transform;
            }
            else if (view is IAutoInjectUI)
            {
                root = ((IAutoInjectUI)view).Transform;
            }
            else if (view is IUIElementView)
            {
                root = ((IUIElementView)view).Transform;
            }
            // Only Components, IAutoInjectUI and IUIElementView supply a root; any other view is
            // logged and skipped.
            if (null == root)
            {
                LogManager.LogError("AutoUIInject: no transform of ", view.GetType());
                return;
            }
            var autoInjectUI = view as IAutoInjectUI;
            // Only IAutoInjectUI views supply a click handler. For other views, listeners are
            // still resolved, but no handler is attached.
            Inject(view, root, null != autoInjectUI ? autoInjectUI.OnClick : (EventTriggerListener.PointerDelegate)null);
        }

        private void Inject(object target, Transform root, EventTriggerListener.PointerDelegate onClick)
        {
            foreach (var pair in GetInjectFields(target.GetType()))
            {
                var field = pair.Key;
                var attribute = pair.Value;
                // An exception on one field, such as a type mismatch in SetValue, is logged and
                // the loop moves on. That field keeps its previous value.
                try
                {
                    if (attribute.IsIndexed)
                    {
                        field.SetValue(target, ResolveIndexed(root, field, attribute, onClick));
                    }
                    else
                    {
                        // An empty path falls back to the field name, so a field named btnOk looks
                        // for a node named btnOk.
                        var path = string.IsNullOrEmpty(attribute.path) ? field.Name : attribute.path;
                        field.SetValue(target, Resolve(root, path, field.FieldType, attribute, onClick));
                    }
                }
                catch (Exception e)
                {
                    LogManager.LogError("AutoUIInject ", target.GetType(), ".", field.Name, " failed: ", e);
                }
            }
        }

        private object ResolveIndexed(Transform root, FieldInfo field, AutoUIInjectAttribute attribute, EventTriggerListener.PointerDelegate onClick)
        {
            var fieldType = field.FieldType;
            Type elementType;
            if (fieldType.IsArray)
            {
                elementType = fieldType.GetElementType();
            }
            else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
            {
                elementType = fieldType.GetGenericArguments()[0];
            }
            else
            {
                LogManager.LogError("AutoUIInject: ", field.Name, " with index range must be an array or a List");
                return null;
            }
            // Elements are built in an array first. Array fields get it directly, and List fields
            // get a copy.
            var elements = Array.CreateInstance(elementType, attribute.count);
            for (int i = 0; i < attribute.count; i++)
            {
                // Each '?' becomes the running index: path Item? with startIndex 1 and count 3
                // resolves Item1, Item2 and Item3.
                var path = attribute.path.Replace("?", (attribute.startIndex + i).ToString());
                elements.SetValue(Resolve(root, path, elementType, attribute, onClick), i);
            }
            if (fieldType.IsArray)
            {
                return elements;
            }
            // Relies on the List type's public parameterless constructor.
            var list = (IList)Activator.CreateInstance(fieldType);
            foreach (var element in elements)
            {
                list.Add(element);
            }
            return list;
        }

        private object Resolve(Transform root, string path, Type type, AutoUIInjectAttribute attribute, EventTriggerListener.PointerDelegate onClick)
        {
            // With includeSelf the path is ignored and the root itself is used, even for every
            // element of an indexed field.
            var node = attribute.includeSelf ? root : Find(root, path);
            if (null == node)
            {
                LogManager.LogError("AutoUIInject: can't find ", path, " under ", root.name);
                return null;
            }
            if (type == typeof(GameObject))
            {
                return node.gameObject;
            }
            if (type == typeof(Transform))
            {
                return node;
            }
            if (typeof(IUIElementView).IsAssignableFrom(type))
            {
                // Builds the view through its (node, onClick) constructor, non-public ones
                // included. Its own fields are injected under that node before OnRegister runs.
                var elementView = (IUIElementView)Activator.CreateInstance(type,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                    new object[] { node, onClick }, null);
                Inject(elementView, node, onClick);
                elementView.OnRegister();
                return elementView;
            }
            if (!typeof(Component).IsAssignableFrom(type))
            {
                LogManager.LogError("AutoUIInject: unsupported type ", type, " of ", path);
                return null;
            }
            var component = node.GetComponent(type);
            // A missing EventTriggerListener is always added so clicks can be wired; other missing
            // components are added only when isForceGetComponent is set.
            if (null == component && (attribute.isForceGetComponent || type == typeof(EventTriggerListener)))
            {
                component = node.gameObject.AddComponent(type);
            }
            if (null == component)
            {
                LogManager.LogError("AutoUIInject: no ", type, " on ", path, " under ", root.name);
                return null;
            }
            var autoInjectUI = component as AutoInjectUI;
            if (null != autoInjectUI)
            {
                // A bound child AutoInjectUI is injected here, so it is ready before the parent's
                // OnRegister runs.
                autoInjectUI.InjectOnce();
            }
            var listener = component as EventTriggerListener;
            if (null != listener && null != onClick)
            {
                // Removing before adding keeps a single subscription when the same listener is
                // resolved again.
                listener.OnClickDelegate -= onClick;
                listener.OnClickDelegate += onClick;
            }
            return component;
        }

        // 先按相对路径查找，找不到时按名字在所有子节点中查找
        private static Transform Find(Transform root, string path)
        {
            // Only bare names fall back to the name search; a path containing '/' that
            // Transform.Find misses returns null.
            var node = root.Find(path);
            if (null != node || path.IndexOf('/') >= 0)
            {
                return node;
            }
            return root.GetComponentByName<Transform>(path, true);
        }

        private List<KeyValuePair<FieldInfo, AutoUIInjectAttribute>> GetInjectFields(Type type)
        {
            List<KeyValuePair<FieldInfo, AutoUIInjectAttribute>> fields;
            if (_fieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            fields = new List<KeyValuePair<FieldInfo, AutoUIInjectAttribute>>();
            // Stops at MonoBehaviour or object, so engine and system base classes are never
            // scanned, while marked fields in the view's own base classes are collected.
            for (var t = type; null != t && t != typeof(object) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var field in t.GetFields(FieldFlags))
                {
                    var attribute = field.GetCustomAttribute<AutoUIInjectAttribute>();
                    if (null != attribute)
                    {
                        fields.Add(new KeyValuePair<FieldInfo, AutoUIInjectAttribute>(field, attribute));
                    }
                }
            }
            // Types with no marked fields are cached too, as empty lists, so they are never
            // scanned again.
            _fieldCache.Add(type, fields);
            return fields;
        }
    }
}
