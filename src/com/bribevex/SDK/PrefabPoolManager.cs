/*
 * Keeps a registry of PrefabPool objects keyed either by resource path or by
 * GameObjectHelper.ToString of a base instance. Asking to create a pool returns the existing one
 * for the same key. Otherwise it finds or creates a despawn root (under the UI root for UI
 * prefabs, else under the scene root), records the key in the list for its priority, and trims
 * pools when MaxSize is not negative. Deleting a pool removes it from the dictionary and from its
 * priority list and then clears it. Trimming evicts Low pools first, oldest first.
 */
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class PrefabPoolManager
    {
        #region 
        /// <summary>
        /// 预设级别
        /// </summary>
        public enum PrefabPriority
        {
            /// <summary>
            /// These integer values double as indices into _priorities. DeleteOverflowPrefab scans
            /// from the highest index down, so Low pools are evicted before Medium pools, and
            /// Medium before High.
            /// </summary>
            High = 0,
            Medium = 1,
            Low = 2
        }

        /// <summary>
        /// 根节点名称
        /// </summary>
        private const string RootName = "PrefabPoolRoot";
        /// <summary>
        /// 预设池
        /// </summary>
        public readonly Dictionary<string, PrefabPool> Prefabs = new Dictionary<string, PrefabPool>();

        /// <summary>
        /// Any negative value turns off the limit on the number of pools.
        /// </summary>
        public int MaxSize = -1;

        private Transform UIRootTransform
        {
            get
            {
                // UI despawn roots are placed under UIModel.Instance.UIPrefabRoot, so UIModel must
                // be available before a UI pool is created.
                return UIModel.Instance.UIPrefabRoot;
            }
        }
        #endregion

        #region
        /// <summary>
        /// 根节点，场景中
        /// </summary>
        private readonly Transform _rootTransform;
        /// <summary>
        /// 预设分类
        /// </summary>
        private readonly List<string>[] _priorities;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rootTransform">场景中的GameObject</param>
        public PrefabPoolManager(Transform rootTransform)
        {
            // An existing PrefabPoolRoot child is reused, so building a manager twice on the same
            // root does not duplicate the node.
            _rootTransform = rootTransform.Find(RootName);
            if (null == _rootTransform)
            {
                _rootTransform = new GameObject(RootName).transform;
                _rootTransform.parent = rootTransform;
            }

            // Allocates one list per enum value, indexed by the value's integer. This relies on
            // the values running from 0 to count-1, which High=0, Medium=1 and Low=2 do.
            _priorities = new List<string>[TypeUtils.GetEnumCount<PrefabPriority>()];
            TypeUtils.ForeachEnum<PrefabPriority>((priority) =>
            {
                _priorities[(Int32)priority] = new List<string>();
            });
        }

        #region 预设池对象创建
        /// <summary>
        /// 通过路径加载预设创建预设池
        /// </summary>
        /// <param name="resourcePath"></param>
        /// <param name="prefabPoolSpawnRoot"></param>
        /// <param name="prefabPoolDespawnRoot"></param>
        /// <param name="prefabLightmapData"></param>
        /// <param name="isNeedDestroyWhenDespawn"></param>
        /// <param name="maxSize"></param>
        /// <param name="priority"></param>
        /// <param name="endAction"></param>
        /// <returns></returns>
        public PrefabPool NewPrefabPool(string resourcePath
            , Transform prefabPoolSpawnRoot = null
            , Transform prefabPoolDespawnRoot = null
            , PrefabLightmapData prefabLightmapData = null
            , bool isNeedDestroyWhenDespawn = false
            , int maxSize = -1
            , PrefabPriority priority = PrefabPriority.Medium
            , Action<PrefabPool> endAction = null)
        {
            if (string.IsNullOrEmpty(resourcePath))
            {
                LogManager.LogError("预设池路径错误");
                return null;
            }
            // If a pool already exists for this key it is returned as is. All other arguments are
            // ignored, so the settings of the first registration stay in effect.
            if (Prefabs.ContainsKey(resourcePath))
                return Prefabs[resourcePath];

            // Whether the pool is a UI pool is decided by PathUtils from the path alone.
            bool isUIPrefab = PathUtils.IsUIPrefabPath(resourcePath);
            prefabPoolDespawnRoot = prefabPoolDespawnRoot ?? GetPrefabPoolDespawnRoot(resourcePath, isUIPrefab);

            PrefabPool prefabPool = new PrefabPool(resourcePath
                , prefabPoolSpawnRoot ?? prefabPoolDespawnRoot, prefabPoolDespawnRoot
                , isUIPrefab
                , prefabLightmapData, isNeedDestroyWhenDespawn, maxSize, priority);
            Prefabs.Add(resourcePath, prefabPool);

            // A priority outside the enum still goes into the dictionary but into no priority
            // list, so DeleteOverflowPrefab never chooses that pool.
            if (TypeUtils.IsEnumDefined(priority))
            {
                _priorities[(Int32)priority].Add(resourcePath);
            }
            // Trimming happens after the new pool is added, so the new pool itself is evicted when
            // it is first in the lowest non-empty list. For example, with pools A and B at High
            // and MaxSize 2, a new Medium pool C is deleted and cleared before it is returned.
            DeleteOverflowPrefab();
            return prefabPool;
        }
        /// <summary>
        /// 预加载
        /// </summary>
        /// <param name="resourcePath"></param>
        /// <param name="prefabPoolSpawnRoot"></param>
        /// <param name="prefabPoolDespawnRoot"></param>
        /// <param name="prefabLightmapData"></param>
        /// <param name="isNeedDestroyWhenDespawn"></param>
        /// <param name="maxSize"></param>
        /// <param name="priority"></param>
        /// <param name="endAction"></param>
        /// <returns></returns>
        public IEnumerator PreloadAsync(string resourcePath
            , Transform prefabPoolSpawnRoot = null
            , Transform prefabPoolDespawnRoot = null
            , PrefabLightmapData prefabLightmapData = null
            , bool isNeedDestroyWhenDespawn = false
            , int maxSize = -1
            , PrefabPriority priority = PrefabPriority.Medium
            , Action<PrefabPool> endAction = null)
        {
            var prefabPool = NewPrefabPool(resourcePath, prefabPoolSpawnRoot, prefabPoolDespawnRoot
                , prefabLightmapData, isNeedDestroyWhenDespawn, maxSize, priority);
            // The callback runs once IsCompleted is true, whether loading succeeded or failed. If
            // no pool could be created, the coroutine ends without calling it.
            if (null == prefabPool) yield break;
            while (!prefabPool.IsCompleted)
                yield return null;
            endAction?.Invoke(prefabPool);
        }
        /// <summary>
        /// 通过基本预设创建预设池
        /// </summary>
        /// <param name="baseInstance"></param>
        /// <param name="prefabPoolSpawnRoot"></param>
        /// <param name="prefabPoolDespawnRoot"></param>
        /// <param name="isNeedDestroyWhenDespawn"></param>
        /// <param name="maxSize"></param>
        /// <param name="priority"></param>
        /// <returns></returns>
        public PrefabPool NewPrefabPool(GameObject baseInstance
            , Transform prefabPoolSpawnRoot = null
            , Transform prefabPoolDespawnRoot = null
            , PrefabLightmapData prefabLightmapData = null
            , bool isNeedDestroyWhenDespawn = false
            , int maxSize = -1
            , PrefabPriority priority = PrefabPriority.Medium)
        {
            if (null == baseInstance)
            {
                LogManager.LogError("预设池预设错误");
                return null;
            }

            var prefabString = GameObjectHelper.ToString(baseInstance);
            if (Prefabs.ContainsKey(prefabString))
                return Prefabs[prefabString];

            // For a GameObject-based pool, UI status is decided by whether the object has a
            // RectTransform.
            bool isUIPrefab = null != baseInstance.GetComponent<RectTransform>();
            prefabPoolDespawnRoot = prefabPoolDespawnRoot ?? GetPrefabPoolDespawnRoot(prefabString, isUIPrefab);

            PrefabPool prefabPool = new PrefabPool(baseInstance
                , prefabPoolSpawnRoot ?? prefabPoolDespawnRoot, prefabPoolDespawnRoot
                , isUIPrefab
                , prefabLightmapData, isNeedDestroyWhenDespawn, maxSize, priority);
            Prefabs.Add(prefabString, prefabPool);

            if (TypeUtils.IsEnumDefined(priority))
            {
                _priorities[(Int32)priority].Add(prefabString);
            }
            DeleteOverflowPrefab();
            return prefabPool;
        }
        #endregion

        #region 预设池操作
        /// <summary>
        /// 删除所对应的预设
        /// </summary>
        /// <param name="resourcePath"></param>
        public void DeletePrefabPool(string resourcePath)
        {
            if (string.IsNullOrEmpty(resourcePath))
            {
                return;
            }
            // The dictionary is looked up by the given key, but the priority list is updated by
            // prefabPool.Name. Both pool constructors set Name to the same string the manager uses
            // as its key.
            if (!Prefabs.TryGetValue(resourcePath, out PrefabPool prefabPool) || null == prefabPool)
            {
                return;
            }

            if (TypeUtils.IsEnumDefined(prefabPool.Priority))
            {
                _priorities[(Int32)prefabPool.Priority].Remove(prefabPool.Name);
            }
            prefabPool.Clear();
            Prefabs.Remove(resourcePath);
        }
        /// <summary>
        /// 删除预设池
        /// </summary>
        /// <param name="prefabPool"></param>
        public void DeletePrefabPool(PrefabPool prefabPool)
        {
            if (null == prefabPool)
            {
                return;
            }
            // Removes the entry by Name, which equals the registration key for pools that this
            // manager created.
            Prefabs.Remove(prefabPool.Name);

            if (TypeUtils.IsEnumDefined(prefabPool.Priority))
            {
                _priorities[(Int32)prefabPool.Priority].Remove(prefabPool.Name);
            }
            prefabPool.Clear();
        }
        /// <summary>
        /// 删除所有预设
        /// </summary>
        public void DeleteAllPrefabPools()
        {
            foreach (var p in Prefabs)
            {
                p.Value.Clear();
            }
            Prefabs.Clear();

            foreach (var p in _priorities)
            {
                p.Clear();
            }
        }
        /// <summary>
        /// 获取指定预设池
        /// </summary>
        /// <param name="resourcePath"></param>
        /// <returns></returns>
        public PrefabPool GetPrefabPool(string resourcePath)
        {
            // Unknown keys give null. A null key makes Dictionary.ContainsKey throw
            // ArgumentNullException.
            if (!Prefabs.ContainsKey(resourcePath))
                return null;

            return Prefabs[resourcePath];
        }
        public PrefabPool GetPrefabPool(GameObject prefab)
        {
            var prefabString = GameObjectHelper.ToString(prefab);
            if (!Prefabs.ContainsKey(prefabString))
                return null;

            return Prefabs[prefabString];
        }
        #endregion

        #region 判断
        /// <summary>
        /// 获取预设池
        /// </summary>
        /// <param name="prefabString"></param>
        /// <param name="isUIPrefab"></param>
        /// <returns></returns>
        private Transform GetPrefabPoolDespawnRoot(string prefabString, bool isUIPrefab)
        {
            // Transform.Find treats '/' in the key as a hierarchy path, so a resource path is
            // searched as nested children. On a miss, a new GameObject named after the whole key
            // is created and placed under parent.
            var parent = isUIPrefab ? UIRootTransform : _rootTransform;
            var root = parent.Find(prefabString) ?? new GameObject(prefabString).transform;
            TransformHelper.SetParentSilent(root, parent);
            return root;
        }
        /// <summary>
        /// 删除越界预设
        /// </summary>
        private void DeleteOverflowPrefab()
        {
            // Nothing happens while the count is below MaxSize, and the loop below does nothing
            // when the count equals it. For example, Count 5 and MaxSize 3 delete 2 pools, and
            // Count 3 and MaxSize 3 delete none.
            if (MaxSize < 0 || Prefabs.Count < MaxSize)
                return;
            for (int i = Prefabs.Count - MaxSize; i > 0; --i)
            {
                var prefabString = string.Empty;
                // Picks the oldest key in the highest-index priority list that is not empty.
                for (int j = _priorities.Length - 1; j >= 0; --j)
                {
                    if (_priorities[j].Count > 0)
                    {
                        prefabString = _priorities[j][0];
                        break;
                    }
                }
                // If every priority list is empty, the key stays empty and DeletePrefabPool
                // returns at once, so that pass removes nothing.
                DeletePrefabPool(prefabString);
            }
        }
        #endregion
        #endregion
    }
}
