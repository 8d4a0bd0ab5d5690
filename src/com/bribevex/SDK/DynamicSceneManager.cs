/*
 * Builds and tears down the data-driven scenery under a "TerrainRoot" transform: it loads a scene
 * config, spawns prefab instances from pools, places the scene camera and tracks per-building
 * instances. InitAsync must run first, because it fills the shared pool table, the per-type
 * instance records and the building table that every show and hide method reads. PreloadSceneAsync
 * then runs the camera, static batching and scene layout steps in that order. Each shown object is
 * recorded under its prefab instance id, so hiding it despawns that object back into its pool and
 * drops the record. Clear and HideAll undo all of it and restore the previously active scene
 * camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Wintellect.PowerCollections;
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.Game.Scene;
using com.bribevex.Context.UI;

namespace com.bribevex.SDK
{
    //动态场景管理器
    public sealed partial class DynamicSceneManager
    {
        #region 静态只读变量

        //根节点名称
        private const string RootName = "TerrainRoot";

        #endregion

        #region 变量

        //根节点
        public Transform RootTransform { get; private set; }

        //相机FOV
        private float _cameraFieldOfView;

        //动态场景配置
        private SceneConfig _sceneConfig;
        /// <summary>
        /// One slot per SceneConfigType value, indexed by the enum cast to int; each slot's
        /// Instances maps a prefab instance id to its spawned GameObject, and Points holds that
        /// type's point data.
        /// </summary>
        private readonly DynamicSceneConfig[] _dynamicSceneConfigs;

        #endregion

        /// <summary>
        /// Buildings keyed by the index that ShowJianZuAsync and HideJianZhu take; each entry holds
        /// a normal and a dead prefab instance id, the current Instance and an IsDead flag.
        /// </summary>
        public Dictionary<int, BaiJianObject> JianZhus;
        /// <summary>
        /// Filled in InitAsync with two ids per building, the normal id and then the dead id, so
        /// static batching can spawn both variants.
        /// </summary>
        private readonly List<int> _allJianZhuPrefabInstanceIds;
        /// <summary>
        /// Temporary building copies spawned only for mesh combining, keyed by prefab instance id,
        /// and despawned right after StaticBatchingUtility.Combine.
        /// </summary>
        private readonly Dictionary<int, GameObject> _allJianZhuPrefabs;

        #region 初始化

        //构造函数
        public DynamicSceneManager(Transform rootTransform)
        {
            //场景根节点
            RootTransform = rootTransform.Find(RootName);
            // Reuses an existing "TerrainRoot" child when present; otherwise creates one and
            // parents it under the given transform.
            if (null == RootTransform)
            {
                RootTransform = new GameObject(RootName).transform;
                RootTransform.parent = rootTransform;
            }
            // Sizing the array from the enum count keeps every (int)SceneConfigType a valid index,
            // and each slot starts as a fresh DynamicSceneConfig rather than null.
            _dynamicSceneConfigs = ContainerUtils.NewArray<DynamicSceneConfig>(TypeUtils.GetEnumCount<SceneSubConfig.SceneConfigType>(), () => { return new DynamicSceneConfig(); });
            JianZhus = new Dictionary<int, BaiJianObject>();
            _allJianZhuPrefabInstanceIds = new List<int>();
            _allJianZhuPrefabs = new Dictionary<int, GameObject>();
        }

        //预加载场景
        public IEnumerator PreloadSceneAsync()
        {
            // Runs through ManagerMediator's DynamicSceneManager. The camera step comes before
            // batching and layout, and batching comes before ShowSceneAsync so the combined meshes
            // exist first.
            yield return ManagerMediator.DynamicSceneManager.InitAsync();
            //显示摄像机
            yield return ShowCameraAsync();
            //静态合批
            yield return StaticBatchingAsync();
            //场景布置
            yield return ShowSceneAsync();
        }

        //读取配置文件
        public IEnumerator InitAsync()
        {
            //清空资源
            Clear();

            //当前场景ID为空
            if (SceneModel.Instance.Template == null) yield break;

            //动态场景配置待加载
            if ((string.IsNullOrEmpty(SceneModel.Instance.Template.SceneConfigResourcePath))) yield break;

            // A failed load stops initialization here, leaving _sceneConfig null; every later step
            // then exits early or returns an empty result.
            _sceneConfig = ManagerMediator.ConfigManager.GetConfig<SceneConfig>(SceneModel.Instance.Template.SceneConfigResourcePath);
            if (null == _sceneConfig)
            {
                LogManager.LogError("Can't load database of ", SceneModel.Instance.CurrentSceneId);
                yield break;
            }
            // LoadConfigAsync fills _prefabPools, the per-type configs and JianZhus; the id lists
            // below depend on JianZhus being filled by this call.
            yield return _sceneConfig.LoadConfigAsync(RootTransform, _prefabPools, _dynamicSceneConfigs, JianZhus);
            _allJianZhuPrefabInstanceIds.Clear();
            _allJianZhuPrefabs.Clear();
            foreach (var de in JianZhus.Values)
            {
                _allJianZhuPrefabInstanceIds.Add(de.JianZhu.NormalInstanceId);
                _allJianZhuPrefabInstanceIds.Add(de.JianZhu.DeadInstanceId);
            }
        }

        //清空
        public void Clear()
        {
            //先把已经存在的东西都隐藏掉
            HideAll();
            //置空
            if (null != _prefabPools)
            {
                // Runs after HideAll on purpose, because hiding looks up each instance's pool to
                // despawn it.
                _prefabPools.Clear();
            }
        }
        #endregion

        #region 隐藏对象
        //隐藏所有对象
        public void HideAll()
        {
            //隐藏相机
            HideCamera();
            //隐藏建筑
            HideAllJianZhu();
            //隐藏公共场景设置中的东西
            foreach (var de in _dynamicSceneConfigs[(int)SceneSubConfig.SceneConfigType.Public].Instances)
            {
                // Instances whose id has no pool are skipped here, but they are still dropped by
                // the Clear that follows.
                if (_prefabPools.ContainsKey(de.Key))
                {
                    _prefabPools[de.Key].First.Despawn(de.Value);
                }
            }
            _dynamicSceneConfigs[(int)SceneSubConfig.SceneConfigType.Public].Instances.Clear();
            //隐藏每一个子场景设置的东西
            for (var n = _dynamicSceneConfigs.Length - 1; n >= 0; --n)
            {
                // Covers every type, Public included; Public is already empty by this point, so
                // nothing is despawned twice.
                HideAllInstances((SceneSubConfig.SceneConfigType)n);
            }
        }

        //隐藏某个场景设置下所有的一切
        public void HideAllInstances(SceneSubConfig.SceneConfigType sceneConfigType)
        {
            //隐藏场景设置中的东西
            foreach (var de in _dynamicSceneConfigs[(int)sceneConfigType].Instances)
            {
                if (_prefabPools.ContainsKey(de.Key))
                {
                    _prefabPools[de.Key].First.Despawn(de.Value);
                }
            }
            //清除场景描述中显示出来的对象
            _dynamicSceneConfigs[(int)sceneConfigType].Instances.Clear();
        }
        #endregion

        #region 显示对象

        //显示场景中的对象
        public IEnumerator ShowSceneAsync()
        {
            // For Combat scenes the Public type 1 prefabs were already spawned during static
            // batching, so that call finds them in Instances and returns without spawning again.
            if (_sceneConfig != null)
            {
                if (SceneModel.Instance.Template == null) yield break;
            
                if (SceneType.Combat == SceneModel.Instance.Template.SceneType)
                {
                    yield return ManagerMediator.DynamicSceneManager.ShowAllPrefabsAsync(SceneSubConfig.SceneConfigType.Public, 1);
                }
                yield return ManagerMediator.DynamicSceneManager.ShowAllPrefabsAsync(SceneSubConfig.SceneConfigType.Public, 0);
                //关联场景摆件数据
                foreach (var pair in JianZhus)
                {
                    // Spawns each building's normal variant, since isDead defaults to false.
                    yield return ShowJianZuAsync(pair.Key);
                }
            }
        }

        /// <summary>
        /// Maps a prefab instance id to its pool (First) and stored transform data (Second:
        /// position, Euler rotation and scale) used for every spawn of that id.
        /// </summary>
        private readonly Dictionary<int, Pair<PrefabPool, TransformHelper.TransformData>> _prefabPools = new Dictionary<int, Pair<PrefabPool, TransformHelper.TransformData>>();
        //显示摄像机
        private IEnumerator ShowCameraAsync()
        {
            if (null == _sceneConfig)
            {
                yield break;
            }
            //隐藏OldCamera(因为坑爹不知道有墙纸的缘故，必须隐藏Camera的object,通过设置Camera的active是没有作用的)
            _oldSceneCamera = UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera;
            // The old camera's GameObject is deactivated instead of the Camera component;
            // HideCamera reactivates it and puts it back as SceneCamera.
            GameObjectHelper.SetActiveSilent(_oldSceneCamera.gameObject, false);
            //加载摄像机
            yield return ShowPrefabAsync(SceneSubConfig.SceneConfigType.Public, 2, 0, OnCameraSpawnCompleted);
        }

        //显示合批的摆件
        private IEnumerator StaticBatchingAsync()
        {
            // With no config loaded, nothing is spawned or combined.
            if (null == _sceneConfig)
            {
                yield break;
            }

            //静态合批场景 
            yield return ManagerMediator.DynamicSceneManager.ShowAllPrefabsAsync(SceneSubConfig.SceneConfigType.Public, 1);
            //静态合批摆件
            yield return ShowAllJianZhuForStaticBatchingAsync();
            //合并网格
            StaticBatchingUtility.Combine(RootTransform.gameObject);
            //隐藏动态场景
            HideAllJianZhuForStaticBatching();
        }

        //隐藏摄像机
        private void HideCamera()
        {
            // _oldSceneCamera is set only by ShowCameraAsync, so this returns without changes
            // unless a scene camera was shown.
            if (null == _oldSceneCamera)
            {
                return;
            }
            // The current camera's field of view is set from _cameraFieldOfView, then the spawned
            // camera (Public type 2, index 0) is despawned and the saved camera is restored.
            UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera.fieldOfView = _cameraFieldOfView;
            HidePrefab(SceneSubConfig.SceneConfigType.Public, 2);
            GameObjectHelper.SetActiveSilent(_oldSceneCamera.gameObject, true);
            UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera = _oldSceneCamera;
            _oldSceneCamera = null;
        }

        //获取预设实例个数
        public int GetPrefabCount(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType)
        {
            // Same guard as the other lookups: no config, a type outside the array, or a null slot
            // gives a neutral result, here 0.
            if (null == _sceneConfig || sceneConfigType < 0 || (int)sceneConfigType >= _dynamicSceneConfigs.Length || null == _dynamicSceneConfigs[(int)sceneConfigType])
            {
                return 0;
            }
            return _sceneConfig.GetPrefabInstanceCount(sceneConfigType, prefabType);
        }

        //获取预设池
        public PrefabPool GetPrefabPool(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType, int index = 0)
        {
            if (null == _sceneConfig || sceneConfigType < 0 || (int)sceneConfigType >= _dynamicSceneConfigs.Length || null == _dynamicSceneConfigs[(int)sceneConfigType])
            {
                return null;
            }
            //预设ID要合法
            int prefabInstanceId = _sceneConfig.GetPrefabInstanceId(sceneConfigType, prefabType, index);
            // Returns null both for an unknown id and for an instance that is already shown, so a
            // non-null pool always belongs to an instance not yet spawned.
            if (!_prefabPools.ContainsKey(prefabInstanceId))
            {
                LogManager.LogError("invalid prefab instance id ", prefabInstanceId);
                return null;
            }
            //如果已经实例化直接返回
            if (_dynamicSceneConfigs[(int)sceneConfigType].Instances.ContainsKey(prefabInstanceId))
            {
                LogManager.LogError("已经显示出来了", sceneConfigType, "][", prefabType, "][", index, "]");
                return null;
            }
            return _prefabPools[prefabInstanceId].First;
        }

        //获取场景摆件信息(用来生成摆建的)
        public PrefabInstanceData GetPrefabInstanceData(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType, int index = 0)
        {
            // Forwards to the config after the shared validity guard; the result is the data used
            // to spawn that instance.
            if (null == _sceneConfig || sceneConfigType < 0 || (int)sceneConfigType >= _dynamicSceneConfigs.Length || null == _dynamicSceneConfigs[(int)sceneConfigType])
            {
                return null;
            }
            return _sceneConfig.GetPrefabInstanceData(sceneConfigType, prefabType, index);
        }

        //显示场景中的对象
        public IEnumerator ShowPrefabAsync(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType, int index = 0, Action<GameObject> completedAction = null)
        {
            Singleton<LogManager>.Instance.StartSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "ShowPrefab");
            // The type check accepts 0 up to _dynamicSceneConfigs.Length - 1, which covers every
            // enum value, so only a value cast from outside that range fails it.
            if (null == _sceneConfig || sceneConfigType < 0 || (int)sceneConfigType >= _dynamicSceneConfigs.Length || null == _dynamicSceneConfigs[(int)sceneConfigType])
            {
                LogManager.LogError("invalid prefab config");
                yield break;
            }
            //预设ID要合法
            int prefabInstanceId = _sceneConfig.GetPrefabInstanceId(sceneConfigType, prefabType, index);
            if (!_prefabPools.ContainsKey(prefabInstanceId))
            {
                LogManager.LogError("invalid prefab instance id ", prefabInstanceId, sceneConfigType, prefabType, index);
                yield break;
            }
            //如果已经实例化直接返回
            GameObject prefab;
            // An already shown instance is not spawned again; the callback still receives the
            // existing object, so callers such as the camera setup run either way.
            if (_dynamicSceneConfigs[(int)sceneConfigType].Instances.TryGetValue(prefabInstanceId, out prefab))
            {
                if (null != completedAction)
                {
                    completedAction(prefab);
                }
                yield break;
            }
            //开始生成预设
            yield return _prefabPools[prefabInstanceId].First.SpawnAsync(true, RootTransform, _prefabPools[prefabInstanceId].Second.Position, Quaternion.Euler(_prefabPools[prefabInstanceId].Second.Rotation), _prefabPools[prefabInstanceId].Second.Scale, localGo =>
             {
                 if (null == localGo)
                 {
                     LogManager.LogError("不能实例化动态场景预设", sceneConfigType, prefabInstanceId);
                     return;
                 }
                 // Records the object returned after the stored transform data's Load is applied
                 // to the spawned transform, so HidePrefab can later find and despawn it by id.
                 _dynamicSceneConfigs[(int)sceneConfigType].Instances.Add(prefabInstanceId, _prefabPools[prefabInstanceId].Second.Load(localGo.transform).gameObject);
                 if (null != completedAction)
                 {
                     completedAction(localGo);
                 }
             });
            Singleton<LogManager>.Instance.PrintSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "ShowPrefab");
        }

        //显示场景一类型中所有场景对象
        public IEnumerator ShowAllPrefabsAsync(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType)
        {
            // Index runs from 0 to count-1; for example a count of 3 shows indices 0, 1 and 2 one
            // after another, each awaited before the next.
            var preloadCount = GetPrefabCount(sceneConfigType, prefabType);
            for (var i = 0; i < preloadCount; i++)
            {
                yield return ShowPrefabAsync(sceneConfigType, prefabType, i);
            }
        }

        //显示场景一类型中所有场景对象
        public IEnumerator ShowAllPrefabsAsync(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType, Action<GameObject> completedAction)
        {
            var preloadCount = GetPrefabCount(sceneConfigType, prefabType);
            for (var i = 0; i < preloadCount; i++)
            {
                yield return ShowPrefabAsync(sceneConfigType, prefabType, i, completedAction);
            }
        }

        //静态合批所有建筑
        public IEnumerator ShowAllJianZhuForStaticBatchingAsync()
        {
            // Despawns any earlier batch first, so repeated calls do not pile up copies in
            // _allJianZhuPrefabs.
            if (null == JianZhus)
            {
                yield break;
            }
            //先把上次的删除掉
            HideAllJianZhuForStaticBatching();
            //开始
            foreach (var tempId in _allJianZhuPrefabInstanceIds)
            {
                //预设ID要合法
                if (!_prefabPools.ContainsKey(tempId))
                {
                    LogManager.LogError("invalid prefab instance id ", tempId);
                    continue;
                }
                //开始生成预设
                yield return _prefabPools[tempId].First.SpawnAsync(true, RootTransform, _prefabPools[tempId].Second.Position, Quaternion.Euler(_prefabPools[tempId].Second.Rotation), Global.s_DefaultScale, go =>
                {
                    if (null == go)
                    {
                        LogManager.LogError("不能实例化场景摆件预设", tempId);
                        return;
                    }
                    _allJianZhuPrefabs.Add(tempId, go);
                });
            }
        }

        //取消静态合批所有建筑
        public void HideAllJianZhuForStaticBatching()
        {
            if (null == JianZhus)
            {
                return;
            }
            //开始
            foreach (var de in _allJianZhuPrefabs)
            {
                // Entries whose object is already gone are skipped; Unity objects that were
                // destroyed compare equal to null.
                if (null == de.Value)
                {
                    continue;
                }
                //预设ID要合法
                if (!_prefabPools.ContainsKey(de.Key))
                {
                    LogManager.LogError("invalid prefab instance id ", de.Key);
                    continue;
                }
                _prefabPools[de.Key].First.Despawn(de.Value);
            }
            _allJianZhuPrefabs.Clear();
        }

        //显示场景摆建
        public IEnumerator ShowJianZuAsync(int jianZhuIndex, bool isDead = false)
        {
            if (null == JianZhus)
            {
                yield break;
            }
            // Picks the dead or normal prefab id from the flag; the index must already be a key in
            // JianZhus.
            int prefabInstanceId = isDead ? JianZhus[jianZhuIndex].JianZhu.DeadInstanceId : JianZhus[jianZhuIndex].JianZhu.NormalInstanceId;
            //预设ID要合法
            if (!_prefabPools.ContainsKey(prefabInstanceId))
            {
                LogManager.LogError("invalid prefab instance id ", prefabInstanceId);
                yield break;
            }
            //如果已经实例化直接返回
            if (null != JianZhus[jianZhuIndex].Instance)
            {
                LogManager.LogError("已经显示出来了[", jianZhuIndex, "]");
                yield break;
            }
            //开始生成预设
            yield return _prefabPools[prefabInstanceId].First.SpawnAsync(false, null, _prefabPools[prefabInstanceId].Second.Position, Quaternion.Euler(_prefabPools[prefabInstanceId].Second.Rotation), _prefabPools[prefabInstanceId].Second.Scale, go =>
             {
                 if (null == go)
                 {
                     LogManager.LogError("不能实例化场景摆件预设", prefabInstanceId);
                     return;
                 }
                 go.transform.SetParent(RootTransform);
                 JianZhus[jianZhuIndex].Instance = go;
                 JianZhus[jianZhuIndex].IsDead = isDead;
                 GameObjectHelper.SetActiveSilent(go, true);
             });
        }

        //隐藏场景对象
        public void HideAllPrefabs(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType)
        {
            // Uses the same count as ShowAllPrefabsAsync, so every index that could have been
            // shown is checked; indices that are not shown return early in HidePrefab.
            var preloadCount = GetPrefabCount(sceneConfigType, prefabType);
            for (var i = 0; i < preloadCount; i++)
            {
                HidePrefab(sceneConfigType, prefabType, i);
            }
        }

        //隐藏场景对象
        public void HidePrefab(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType, int index = 0)
        {
            if (null == _sceneConfig || sceneConfigType < 0 || (int)sceneConfigType >= _dynamicSceneConfigs.Length || null == _dynamicSceneConfigs[(int)sceneConfigType])
            {
                return;
            }
            //预设ID要合法
            int prefabInstanceId = _sceneConfig.GetPrefabInstanceId(sceneConfigType, prefabType, index);
            // An unknown id is logged and skipped; an id that is valid but not shown returns
            // silently.
            if (!_prefabPools.ContainsKey(prefabInstanceId))
            {
                LogManager.LogError("invalid prefab instance id ", prefabInstanceId);
                return;
            }
            //如果已经实例化则卸载
            if (!_dynamicSceneConfigs[(int)sceneConfigType].Instances.ContainsKey(prefabInstanceId))
            {
                return;
            }
            // Despawn and then Remove, so a later ShowPrefabAsync for this id spawns a fresh
            // instance instead of hitting the already-shown path.
            _prefabPools[prefabInstanceId].First.Despawn(_dynamicSceneConfigs[(int)sceneConfigType].Instances[prefabInstanceId]);
            _dynamicSceneConfigs[(int)sceneConfigType].Instances.Remove(prefabInstanceId);
        }

        //隐藏所有场景摆件
        public void HideAllJianZhu()
        {
            // Both variants are attempted for each building; HideJianZhu acts only on the one
            // matching IsDead, so whichever one is shown is despawned exactly once.
            foreach (var kvp in JianZhus)
            {
                HideJianZhu(kvp.Key, true);
                HideJianZhu(kvp.Key, false);
            }
            // Buildings are removed entirely, so ShowJianZuAsync needs a new InitAsync before it
            // can run again.
            JianZhus.Clear();
        }

        //隐藏单个摆件
        public void HideJianZhu(int jianZhuIndex, bool isDead)
        {
            if (null == JianZhus)
            {
                return;
            }
            int prefabInstanceId = isDead ? JianZhus[jianZhuIndex].JianZhu.DeadInstanceId : JianZhus[jianZhuIndex].JianZhu.NormalInstanceId;

            //预设ID要合法
            if (!_prefabPools.ContainsKey(prefabInstanceId))
            {
                LogManager.LogError("invalid prefab instance id ", prefabInstanceId);
                return;
            }
            //防止重复删除
            if (null == JianZhus[jianZhuIndex].Instance || JianZhus[jianZhuIndex].IsDead != isDead)
            {
                return;
            }
            _prefabPools[prefabInstanceId].First.Despawn(JianZhus[jianZhuIndex].Instance);
            JianZhus[jianZhuIndex].Instance = null;
        }

        //获取场景中Point的个数
        public int GetPointCount(SceneSubConfig.SceneConfigType sceneConfigType, int pointType)
        {
            if (null == _sceneConfig || sceneConfigType < 0 || (int)sceneConfigType >= _dynamicSceneConfigs.Length || null == _dynamicSceneConfigs[(int)sceneConfigType])
            {
                return 0;
            }
            // Counts the points stored under pointType in this config type's two-level point
            // table.
            return _dynamicSceneConfigs[(int)sceneConfigType].Points.Get2DCount(pointType);
        }

        //获取场景中Point的内容
        public PointData GetPointData(SceneSubConfig.SceneConfigType sceneConfigType, int pointType, int index = 0)
        {
            if (null == _sceneConfig || sceneConfigType < 0 || (int)sceneConfigType >= _dynamicSceneConfigs.Length || null == _dynamicSceneConfigs[(int)sceneConfigType])
            {
                return default(PointData);
            }
            // Invalid arguments give default(PointData), not an error.
            return _dynamicSceneConfigs[(int)sceneConfigType].Points.Get2DValue(pointType, index);
        }

        //获取镜头的默认数据
        public TransformHelper.TransformData GetCameraDefaultData()
        {
            // Public type 2, index 0 is the same entry that ShowCameraAsync spawns as the camera;
            // default transform data is returned when the config has no entry for it.
            PrefabInstanceData prefabInstanceData = _sceneConfig.GetPrefabInstanceData(SceneSubConfig.SceneConfigType.Public, 2, 0);
            return prefabInstanceData == null ? default(TransformHelper.TransformData) : prefabInstanceData.TransformData;
        }
        #endregion

        #region 事件相应函数

        //创建摄像机
        private void OnCameraSpawnCompleted(GameObject cameraGo)
        {
            if (null == cameraGo)
            {
                LogManager.LogError("无法创建场景摄像机");
                return;
            }

            // Unity names instantiated copies with a "(Clone)" suffix; removing it restores the
            // prefab's own name.
            if (cameraGo.name.EndsWith("(Clone)"))
            {
                cameraGo.name = cameraGo.name.Substring(0, cameraGo.name.Length - "(Clone)".Length);
            }

            UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera = cameraGo.GetComponent<Camera>();
            GameObjectHelper.TouchComponent<CameraFieldOfViewLimit>(UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera.gameObject);
            GameObjectHelper.TouchComponent<AudioListener>(UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera.gameObject);
            UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera.rect = ManagerMediator.ScreenDevice.CameraRect;
            // Combat and Login scenes give the camera to the battle canvas and disable the Camera
            // component. Other scenes use the scene canvas and read the hall field of view from
            // config.
            if (SceneModel.Instance.CurrentSceneType == SceneType.Combat || SceneModel.Instance.CurrentSceneType == SceneType.Login)
            {
                UIModel.Instance.BattleCanvas.worldCamera = UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera;
                UIModel.Instance.BattleCanvas.worldCamera.transform.parent = null;
                UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera.enabled = false;
                if (SceneModel.Instance.CurrentSceneType == SceneType.Login)
                {
                    // Only Login scenes set up the camera helper through SetKaiChangCamera.
                    GameObjectHelper.TouchComponent<SDK.Cameras.CameraMonoBehaviourHelper>(UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera.gameObject).SetKaiChangCamera();
                }
            }
            else
            {
                UIModel.Instance.SceneCanvas.worldCamera = UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera;
                UIModel.Instance.SceneCanvas.worldCamera.transform.parent = null;
                //读取配置
                _cameraFieldOfView = ManagerMediator.ConfigManager.ClientGameConfig.HallCameraAmendFieldOfView;
                UIModel.Instance.SceneCanvas.worldCamera.fieldOfView = _cameraFieldOfView;
            }
            // Applies _cameraFieldOfView for every scene type; outside the non-combat branch it
            // keeps whatever value it already held.
            UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera.fieldOfView = _cameraFieldOfView;
            // Dispatched last, after the camera, its canvas and its field of view are all set.
            Singleton<SceneSignalManager>.Instance.CommandSignalManager.OnAfterShowCameraSignal.Dispatch();
        }
        #endregion
    }
}
