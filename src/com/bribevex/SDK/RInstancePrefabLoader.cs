/*
 * Gives each caller a private instance of a shared prefab. The prefab is loaded through
 * RAssetFileLoader<GameObject>, and if the load succeeds while this loader is still referenced,
 * the supplied delegate instantiates it and the clone becomes this loader's result. Every Load
 * call creates a new, unshared loader that holds one reference. When Release takes the count from
 * positive to zero, the instance is destroyed and the prefab loader is released.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 加载预设并实例化一份，释放时销毁实例并释放预设
    /// </summary>
    public class RInstancePrefabLoader : AbstractResourceLoader
    {
        private RAssetFileLoader<GameObject> _prefabLoader;

        public GameObject InstanceAsset => ResultObject as GameObject;

        /// <summary>
        /// 只加载预设（异步），不实例化
        /// </summary>
        public static RAssetFileLoader<GameObject> Preload(string path)
        {
            return RAssetFileLoader<GameObject>.Load(path, null, false);
        }

        public static RInstancePrefabLoader Load(string path, bool isSync, Transform parent,
            Action<bool, Object> callback = null, bool instantiateInWorldSpace = false)
        {
            // With instantiateInWorldSpace false, the clone keeps the prefab's local transform
            // values under the parent.
            return Create(path, isSync, callback, prefab => Object.Instantiate(prefab, parent, instantiateInWorldSpace));
        }

        public static RInstancePrefabLoader Load(string path, bool isSync, Transform parent, Vector3 position,
            Quaternion rotation, Action<bool, Object> callback = null)
        {
            return Create(path, isSync, callback, prefab => Object.Instantiate(prefab, position, rotation, parent));
        }

        private static RInstancePrefabLoader Create(string path, bool isSync, Action<bool, Object> callback,
            Func<GameObject, GameObject> instantiate)
        {
            var loader = new RInstancePrefabLoader { Path = path };
            // Retained before loading so that a synchronous load finishing inside this call sees
            // RefCount above zero and instantiates.
            loader.Retain();
            loader.AddFinishedAction(callback);
            loader._prefabLoader = RAssetFileLoader<GameObject>.Load(path, (isOk, prefab) =>
            {
                // If the caller released before an asynchronous load finished, RefCount is zero,
                // so no instance is created and the result is null.
                loader.Finish(isOk && loader.RefCount > 0 ? instantiate(prefab) : null);
            }, isSync);
            return loader;
        }

        public override void Release()
        {
            bool isUsing = RefCount > 0;
            base.Release();
            // Cleanup runs only on the release that takes the count from positive to zero;
            // releases made at zero do nothing more.
            if (!isUsing || RefCount > 0)
            {
                return;
            }
            if (null != InstanceAsset)
            {
                Object.Destroy(InstanceAsset);
            }
            Release(ref _prefabLoader);
        }
    }
}
