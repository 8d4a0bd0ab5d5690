/*
 * Extension and static helpers for GameObject and UnityEngine.Object that return early, or return
 * null or an empty string, on a null receiver instead of throwing. The Instantiate overloads log
 * an error through LogManager when the source prefab is missing. The null checks use Unity's
 * overloaded equality, so destroyed objects are treated like null too.
 */
using System;
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.bribevex.SDK
{
    public static class GameObjectHelper
    {
        /// <summary>
        /// 只有状态不同时才切换激活状态，避免重复触发 OnEnable/OnDisable
        /// </summary>
        public static void SetActiveSilent(this GameObject gameObject, bool activeSelf)
        {
            // Skipping the call when the state already matches avoids firing OnEnable or OnDisable
            // on children again.
            if (null == gameObject || gameObject.activeSelf == activeSelf)
            {
                return;
            }
            gameObject.SetActive(activeSelf);
        }

        /// <summary>
        /// 获取组件，没有则添加
        /// </summary>
        public static T TouchComponent<T>(this GameObject gameObject) where T : Component
        {
            if (null == gameObject)
            {
                return null;
            }
            // The first existing T is returned; a component is added only when none exists, so
            // repeated calls never stack duplicates.
            var component = gameObject.GetComponent<T>();
            if (null == component)
            {
                component = gameObject.AddComponent<T>();
            }
            return component;
        }

        public static void RemoveComponent<T>(this GameObject gameObject) where T : Component
        {
            if (null == gameObject)
            {
                return;
            }
            var component = gameObject.GetComponent<T>();
            if (null != component)
            {
                // Object.Destroy takes effect at the end of the frame, so GetComponent<T> can
                // still find the component later in the same frame; only the first T is removed.
                Object.Destroy(component);
            }
        }

        public static T TouchAutoInjectUI<T>(this GameObject gameObject) where T : AutoInjectUI
        {
            return AutoInjectUI.TouchAutoInjectUI<T>(gameObject);
        }

        public static Component TouchAutoInjectUI(this GameObject gameObject, Type type)
        {
            return AutoInjectUI.TouchAutoInjectUI(gameObject, type);
        }

        public static GameObject Instantiate(GameObject original)
        {
            if (null == original)
            {
                LogManager.LogError("GameObjectHelper.Instantiate: original is null");
                return null;
            }
            return Object.Instantiate(original);
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            if (null == original)
            {
                LogManager.LogError("GameObjectHelper.Instantiate: original is null");
                return null;
            }
            // With worldPositionStays false, the clone keeps the prefab's local position, rotation
            // and scale relative to the parent.
            return Object.Instantiate(original, parent, false);
        }

        public static GameObject Instantiate(GameObject original, Transform parent, Vector3 position, Quaternion rotation)
        {
            if (null == original)
            {
                LogManager.LogError("GameObjectHelper.Instantiate: original is null");
                return null;
            }
            // The position and rotation are world space even when a parent is given.
            return Object.Instantiate(original, position, rotation, parent);
        }

        public static void Destroy(this Object obj)
        {
            if (null != obj)
            {
                Object.Destroy(obj);
            }
        }

        public static void DestroyImmediate(this Object obj)
        {
            if (null != obj)
            {
                // Destroys at once instead of at the end of the frame.
                Object.DestroyImmediate(obj);
            }
        }

        /// <summary>
        /// 设置层级，默认包括所有子物体
        /// </summary>
        public static void SetLayer(this GameObject gameObject, int layer, bool isIncludeChildren = true)
        {
            if (null == gameObject)
            {
                return;
            }
            gameObject.layer = layer;
            if (isIncludeChildren)
            {
                gameObject.transform.Recursive<Transform>(child => child.gameObject.layer = layer);
            }
        }

        /// <summary>
        /// 本地坐标、旋转、缩放归一
        /// </summary>
        public static void Normalize(this GameObject gameObject)
        {
            if (null == gameObject)
            {
                return;
            }
            gameObject.transform.Reset();
        }

        /// <summary>
        /// 物体的唯一名称：名字加实例ID
        /// </summary>
        public static string ToString(GameObject gameObject)
        {
            if (null == gameObject)
            {
                return string.Empty;
            }
            // Instance IDs differ between live objects, so two objects with the same name still
            // produce different strings.
            return StringUtils.LinkText(gameObject.name, "_", gameObject.GetInstanceID());
        }
    }
}
