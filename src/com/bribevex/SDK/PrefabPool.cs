/*
 * Pools instances of a single prefab, loaded by resource path through a preloader or taken from a
 * given GameObject. The spawn coroutines first wait until the asset is loaded. They then reuse a
 * queued instance, reparenting and repositioning it and setting its active state, or instantiate a
 * new one and apply lightmap data to non-UI instances. Despawn either parks an instance,
 * deactivated, under the despawn root, or destroys it when the pool destroys on despawn or the
 * queue has reached maxSize. Clear destroys the queued instances and drops both asset sources, and
 * a later spawn reloads the asset by Name.
 */
using com.bribevex.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.SDK
{
    //预设池
    public class PrefabPool
    {
        #region 
        /// <summary>
        /// 路径
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// 优先级
        /// </summary>
        public PrefabPoolManager.PrefabPriority Priority { get; private set; }
        /// <summary>
        /// 基本的预设
        /// </summary>
        private GameObject _baseInstance;
        /// <summary>
        /// 资源加载器
        /// </summary>
        private RAssetFileLoader<GameObject> _assetFileLoader;
        /// <summary>
        /// 显示根节点
        /// </summary>
        private readonly Transform _spawnRootTransformTransform;
        /// <summary>
        /// 廻收根节点
        /// </summary>
        private readonly Transform _despawnRootTransform;
        /// <summary>
        /// 光照数据
        /// </summary>
        private readonly PrefabLightmapData _lightmapData;
        /// <summary>
        /// 是否是UI预设
        /// </summary>
        private readonly bool _isUIPrefab;
        /// <summary>
        /// 廻收时是否因该销毁
        /// </summary>
        private readonly bool _isNeedDestroyWhenDespawn;
        /// <summary>
        /// 最大数量
        /// </summary>
        private readonly int _maxSize;

        /// <summary>
        /// 资源是否加载完成
        /// </summary>
        public bool IsCompleted
        {
            // True when there is no loader, which is the case for a pool built from a GameObject
            // or one that has been cleared, or when the loader has finished. The spawn coroutines
            // poll this once per frame.
            get
            {
                return _assetFileLoader == null
                    || _assetFileLoader.IsCompleted;
            }
        }

        /// <summary>
        /// 资源加载成功
        /// </summary>
        public bool IsSuccess
        {
            get
            {
                // With a loader, success comes from the loader. Without one, success depends on a
                // base instance being held, so a cleared pool reports false.
                return (_assetFileLoader != null && _assetFileLoader.IsSuccess)
                    || (_assetFileLoader == null && (null != _baseInstance));
            }
        }

        /// <summary>
        /// 基本的预设
        /// </summary>
        public GameObject BaseInstance
        {
            get
            {
                // The loaded asset takes precedence over _baseInstance. The 'as' cast yields null
                // while the asset is still loading or if it is not a GameObject.
                if (_assetFileLoader != null)
                {
                    return _assetFileLoader.Asset as GameObject;
                }
                return _baseInstance;
            }
        }
        #endregion
        #region 
        /// <summary>
        /// 预设池
        /// </summary>
        private readonly Queue<GameObject> _prefabs = new Queue<GameObject>();
        #endregion
        #region 
        /// <summary>
        /// 预设池构造函数
        /// </summary>
        /// <param name="resourcePath"></param>
        /// <param name="spawnRootTransform"></param>
        /// <param name="despawnRootTransform"></param>
        /// <param name="isUIPrefab"></param>
        /// <param name="prefabLightmapData"></param>
        /// <param name="isNeedDestroyWhenDespawn"></param>
        /// <param name="maxSize"></param>
        /// <param name="priority"></param>
        public PrefabPool(string resourcePath
            , Transform spawnRootTransform
            , Transform despawnRootTransform
            , bool isUIPrefab
            , PrefabLightmapData prefabLightmapData
            , bool isNeedDestroyWhenDespawn
            , int maxSize
            , PrefabPoolManager.PrefabPriority priority)
        {
            // On an empty path the constructor stops here. Name, the loader and both roots stay
            // null, so IsCompleted reads true and IsSuccess reads false.
            if (string.IsNullOrEmpty(resourcePath))
            {
                LogManager.LogError("Invalid resource path");
                return;
            }
            _spawnRootTransformTransform = spawnRootTransform;
            _despawnRootTransform = despawnRootTransform;
            Name = resourcePath;
            // Loading starts as soon as the pool is constructed, so the asset may already be
            // available when the first spawn runs.
            _assetFileLoader = RInstancePrefabLoader.Preload(resourcePath);
            _isUIPrefab = isUIPrefab;
            _lightmapData = prefabLightmapData;
            _isNeedDestroyWhenDespawn = isNeedDestroyWhenDespawn;
            _maxSize = maxSize;
            Priority = priority;
        }
        /// <summary>
        /// PrefabPool构造函数
		/// </summary>
        /// <param name="baseInstance"></param>
        /// <param name="spawnRootTransform"></param>
        /// <param name="despawnRootTransform"></param>
        /// <param name="isUIPrefab"></param>
        /// <param name="prefabLightmapData"></param>
        /// <param name="isNeedDestroyWhenDespawn"></param>
        /// <param name="maxSize"></param>
        /// <param name="priority"></param>
        public PrefabPool(GameObject baseInstance
            , Transform spawnRootTransform
            , Transform despawnRootTransform
            , bool isUIPrefab
            , PrefabLightmapData prefabLightmapData
            , bool isNeedDestroyWhenDespawn
            , int maxSize
            , PrefabPoolManager.PrefabPriority priority)
        {
            if (null == baseInstance)
            {
                LogManager.LogError("Invalid baseInstance");
                return;
            }
            _spawnRootTransformTransform = spawnRootTransform;
            _despawnRootTransform = despawnRootTransform;
            // Name is built with GameObjectHelper.ToString, the same function PrefabPoolManager
            // uses for the dictionary key, so deleting a pool by Name finds the entry.
            Name = GameObjectHelper.ToString(baseInstance);
            _baseInstance = baseInstance;
            _isUIPrefab = isUIPrefab;
            _lightmapData = prefabLightmapData;
            _isNeedDestroyWhenDespawn = isNeedDestroyWhenDespawn;
            _maxSize = maxSize;
            Priority = priority;
        }
        /// <summary>
        /// 清除资源
        /// </summary>
        public void Clear()
        {
            // Only instances waiting in the queue are destroyed. Instances currently handed out
            // are untouched and can still be despawned later.
            while (_prefabs.Count > 0)
            {
                var prefab = _prefabs.Dequeue();
                GameObjectHelper.DestroyImmediate(prefab);
            }
            _prefabs.Clear();

            AbstractResourceLoader.Release(ref _assetFileLoader);
            // Dropping the base instance as well means a pool built from a GameObject will, on its
            // next spawn, try to reload through the path preloader using its Name.
            _baseInstance = null;
        }
        /// <summary>
        /// 异步创建对象
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="position"></param>
        /// <param name="rotation"></param>
        /// <param name="scale"></param>
        /// <param name="endAction"></param>
        /// <returns></returns>
        private IEnumerator AsyncCreate(Transform parent
            , Vector3 position, Quaternion rotation, Vector3 scale, Action<GameObject> endAction)
        {
            // This reload branch runs only after Clear has dropped both the loader and the base
            // instance. It clears again, preloads by Name and then waits one frame at a time until
            // Asset is available.
            if (_assetFileLoader == null && (null == _baseInstance))
            {
                Clear();

                _assetFileLoader = RInstancePrefabLoader.Preload(Name);
                while (_assetFileLoader != null && null == _assetFileLoader.Asset)
                {
                    yield return null;
                }

                // Reached only if the loader became null while waiting. The coroutine stops
                // without calling endAction, so the spawn caller's action never runs.
                if (null == _assetFileLoader)
                {
                    LogManager.LogError("预设池加载的预设为null");
                    yield break;
                }
            }

            // The instance is created under parent with the given position and rotation. Scale is
            // applied on the next step.
            var instanceGo = GameObjectHelper.Instantiate(BaseInstance, parent, position, rotation);
            if (null == instanceGo)
            {
                LogManager.LogError("不能实例化预设", BaseInstance);
                yield break;
            }
            instanceGo.transform.localScale = scale;

            // Lightmap data is applied only to non-UI instances. The null-conditional skips this
            // when the pool was given no lightmap data.
            if (!_isUIPrefab)
                _lightmapData?.SetLightmapData(instanceGo);
            if (null != endAction)
            {
                endAction(instanceGo);
            }
            // Holds this coroutine open for one more frame after endAction has run.
            yield return null;
        }
        /// <summary>
        /// 异步创建
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="endAction"></param>
        /// <returns></returns>
        private IEnumerator AsyncCreate(Transform parent, Action<GameObject> endAction)
        {
            if (_assetFileLoader == null && (null == _baseInstance))
            {
                Clear();

                _assetFileLoader = RInstancePrefabLoader.Preload(Name);
                while (_assetFileLoader != null && null == _assetFileLoader.Asset)
                {
                    yield return null;
                }

                if (null == _assetFileLoader)
                {
                    LogManager.LogError("预设池加载的预设为null");
                    yield break;
                }
            }

            // This overload passes only the parent, so the new instance's transform is whatever
            // Instantiate leaves under that parent.
            var instanceGo = GameObjectHelper.Instantiate(BaseInstance, parent);
            if (null == instanceGo)
            {
                LogManager.LogError("不能实例化预设", BaseInstance);
                yield break;
            }

            if (!_isUIPrefab)
                _lightmapData?.SetLightmapData(instanceGo);
            if (null != endAction)
            {
                endAction(instanceGo);
            }
        }
        #endregion
        #region
        /// <summary>
        /// 异步显示
        /// </summary>
        /// <param name="isShow"></param>
        /// <param name="parent"></param>
        /// <param name="position"></param>
        /// <param name="rotation"></param>
        /// <param name="scale"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public IEnumerator SpawnAsync(bool isShow
            , Transform parent, Vector3 position, Quaternion rotation, Vector3 scale, Action<GameObject> action)
        {
            // A pool without a loader passes this wait immediately.
            while (!IsCompleted)
            {
                yield return null;
            }

            // A null parent falls back to the spawn root. PrefabPoolManager sets the spawn root to
            // the despawn root when no spawn root is given.
            var parentTransform = parent ?? _spawnRootTransformTransform;

            GameObject instance = null;
            // A queued instance that has been destroyed while it waited compares equal to null in
            // Unity. It is dropped and the code goes on to create a fresh instance.
            if (_prefabs.Count > 0)
            {
                instance = _prefabs.Dequeue();
                if (null != instance)
                {
                    TransformHelper.SetParentSilent(instance.transform, parentTransform, !_isUIPrefab);

                    // UI instances are placed with anchoredPosition3D, which is relative to their
                    // anchors; other instances use localPosition.
                    var rect = instance.GetComponent<RectTransform>();
                    if (null != rect)
                        rect.anchoredPosition3D = position;
                    else
                        instance.transform.localPosition = position;
                    instance.transform.localRotation = rotation;
                    instance.transform.localScale = scale;

                    GameObjectHelper.SetActiveSilent(instance, isShow);

                    if (null != action)
                        action(instance);
                    yield break;
                }
            }

            // The nested IEnumerator is yielded so that Unity's coroutine runner steps through
            // creation. The callback then applies isShow and passes the instance to action.
            yield return AsyncCreate(parentTransform, position, rotation, scale, delegate (GameObject instanceGo)
              {
                  instance = instanceGo;
                  if (null == instance)
                  {
                      LogManager.LogError("无法从预设池中获得预设 ", _prefabs.Count);
                      return;
                  }

                  GameObjectHelper.SetActiveSilent(instance, isShow);
                  if (null != action)
                      action(instance);
              });
        }
        /// <summary>
        /// 异步显示
        /// </summary>
        /// <param name="isShow"></param>
        /// <param name="parent"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public IEnumerator SpawnAsync(bool isShow, Transform parent, Action<GameObject> action)
        {
            while (!IsCompleted)
            {
                yield return null;
            }

            var parentTransform = parent ?? _spawnRootTransformTransform;

            GameObject instance = null;
            if (_prefabs.Count > 0)
            {
                instance = _prefabs.Dequeue();
                if (null != instance)
                {
                    TransformHelper.SetParentSilent(instance.transform, parentTransform, !_isUIPrefab);

                    var rect = instance.GetComponent<RectTransform>();
                    if (null != rect)
                        rect.anchoredPosition3D = Vector3.zero;
                    else
                        instance.transform.localPosition = Vector3.zero;
                    // Reused instances are reset to a zero position, Global.s_BornRotation and
                    // unit scale before they are shown.
                    instance.transform.localRotation = Global.s_BornRotation;
                    instance.transform.localScale = Vector3.one;

                    GameObjectHelper.SetActiveSilent(instance, isShow);

                    if (null != action)
                        action(instance);
                    yield break;
                }
            }

            yield return AsyncCreate(parentTransform, delegate (GameObject instanceGo)
            {
                instance = instanceGo;
                if (null == instance)
                {
                    LogManager.LogError("无法从预设池中获得预设 ", _prefabs.Count);
                    return;
                }

                GameObjectHelper.SetActiveSilent(instance, isShow);
                if (null != action)
                    action(instance);
            });
        }
        #endregion
        #region 廻收预设
        /// <summary>
        /// 预设廻收
        /// </summary>
        /// <param name="instance"></param>
        public void Despawn(GameObject instance)
        {
            try
            {
                // An instance is neither queued nor destroyed when it is null, when the pool has
                // no despawn root, or when the application is quitting.
                if (null == instance || null == instance.transform
                    || null == _despawnRootTransform || ContextEntranceUtils.IsApplicationQuited)
                {
                    return;
                }

                // A maxSize of -1 means the queue is unlimited. For example, with maxSize 3 and 3
                // instances already queued, the next returned instance is destroyed. Only queued
                // instances count toward the limit, not ones currently in use.
                if (_isNeedDestroyWhenDespawn || (-1 != _maxSize && _prefabs.Count >= _maxSize))
                {
                    GameObjectHelper.Destroy(instance);
                    return;
                }

                // worldPositionStays is true for non-UI instances and false for UI instances, so
                // UI elements keep their local layout values under the root.
                instance.transform.SetParent(_despawnRootTransform, !_isUIPrefab);
                GameObjectHelper.SetActiveSilent(instance, false);
                _prefabs.Enqueue(instance);
            }
            catch (Exception exception)
            {
                // Exceptions are logged and not rethrown, so a failed despawn does not interrupt
                // the caller.
                LogManager.LogException(exception);
                return;
            }
        }
        #endregion
    }
}
