/*
 * Serialized description of one scene. It holds a scene setting, prefab instance data keyed by
 * prefab instance id, lightmap data keyed by prefab resource path, one SceneSubConfig per
 * SceneConfigType, and the placed buildings. A lookup goes from a type to its SceneSubConfig,
 * whose Instances table maps a prefab type and index to a prefab instance id, and from that id to
 * its PrefabInstanceData. LoadConfigAsync turns this data into runtime state in containers the
 * caller supplies: a prefab pool per id, a reduced-precision copy of each type's points, and
 * cloned buildings keyed by their Index.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wintellect.PowerCollections;
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.Game.Scene;
using Object = UnityEngine.Object;

namespace com.bribevex.SDK
{
    //场景描述
    [Serializable]
    public class SceneConfig : JsonData
    {
        //场景设置
        [SerializeField]
        private SceneSetting _sceneSetting = new SceneSetting();

        //所有动态场景的预制GUID
        [SerializeField]
        private PrefabInstanceDataSerializableDictionary _prefabInstanceDatas = new PrefabInstanceDataSerializableDictionary();

        //所有预制对应的烘焙图的GUI
        [SerializeField]
        private PrefabLightmapDataSerializableDictionary _prefabLightmapDatas = new PrefabLightmapDataSerializableDictionary();

        //公共场景数据
        [SerializeField]
        private SceneSubConfig _publicSceneConfig = new SceneSubConfig();

        //登陆场景数据
        [SerializeField]
        private SceneSubConfig _loginSceneConfig = new SceneSubConfig();

        //大厅场景数据
        [SerializeField]
        private SceneSubConfig _hallSceneConfig = new SceneSubConfig();

        //攻击方数据
        [SerializeField]
        private SceneSubConfig _battleAttackerSceneConfig = new SceneSubConfig();

        //防御方数据
        [SerializeField]
        private SceneSubConfig _battleDefenderSceneConfig = new SceneSubConfig();

        //缴费大厅建筑
        [SerializeField]
        private SceneSubConfig _combatJianFei = new SceneSubConfig();
        
        /// <summary>
        /// Buildings copied into the runtime dictionary by LoadConfigAsync, keyed by each entry's
        /// Index.
        /// </summary>
        [SerializeField]
        private List<CombatJianZu> _jianZhus = new List<CombatJianZu>();

        //获取场景预制个数
        public int GetPrefabInstanceCount(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType)
        {
            var s = GetSceneSubConfig(sceneConfigType);
            if (s == null)
                return 0;

            // Returns 0 for a type with no sub-config or for a prefab type outside the table's
            // first dimension.
            if (prefabType < 0 || prefabType >= s.Instances.OneDCount)
                return 0;
            return s.Instances.Get2DCount(prefabType);
        }

        //获取场景预制Id
        public int GetPrefabInstanceId(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType, int index)
        {
            // The error results differ: an unknown type or an out-of-range prefab type gives 0,
            // and an out-of-range index gives -1. For example, with 3 entries for a prefab type,
            // index 3 returns -1.
            var prefabInstanceId = 0;

            var s = GetSceneSubConfig(sceneConfigType);
            if (s == null)
                return 0;

            if (prefabType < 0 || prefabType >= s.Instances.OneDCount)
            {
                LogManager.LogError("场景预设错误[", sceneConfigType, "][", prefabType, "]");
            }
            else if (index < 0 || index >= s.Instances.Get2DCount(prefabType))
            {
                LogManager.LogError("场景预设错误[", sceneConfigType, "][", prefabType, "][", index, "]");
                prefabInstanceId = -1;
            }
            else
            {
                prefabInstanceId = s.Instances.Get2DValue(prefabType, index);
            }
            return prefabInstanceId;
        }

        //获取场景预制的GUID
        public PrefabInstanceData GetPrefabInstanceData(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType, int index)
        {
            var prefabInstanceId = GetPrefabInstanceId(sceneConfigType, prefabType, index);
            // Returns null when the id, including an error id of 0 or -1, has no entry.
            return _prefabInstanceDatas.TryGetValue(prefabInstanceId, out PrefabInstanceData prefabInstanceData) ? prefabInstanceData : null;
        }

        //获取场景信息
        public IEnumerator LoadConfigAsync(
            Transform parent, 
            Dictionary<int, Pair<PrefabPool, TransformHelper.TransformData>> dict, 
            DynamicSceneConfig[] sceneConfigs,
            Dictionary<int, BaiJianObject> jianZhus)
        {
            if (null == sceneConfigs)
            {
                // A null array is replaced by a local one, so the points written below reach the
                // caller only when it passed its own array.
                sceneConfigs = ContainerUtils.NewArray<DynamicSceneConfig>(TypeUtils.GetEnumCount<SceneSubConfig.SceneConfigType>(), () => { return new DynamicSceneConfig(); });
            }
            //加载场景信息
            yield return LoadSceneSettingAsync();
            //加载所有预制池
            if (null != dict)
            {
                // Pools that fail to load are logged and left out, so later lookups of their id
                // fail the ContainsKey checks in DynamicSceneManager.
                dict.Clear();
                // Keys and Values are read at the same index i, which pairs each prefab instance
                // id with its data.
                for (var i = 0; i < _prefabInstanceDatas.Keys.Count; i++)
                {
                    // Lightmap data is looked up by the prefab's resource path, and null is passed
                    // when none is stored.
                    var newPrefabPool = ManagerMediator.ScenePreloadedPrefabPoolManager.NewPrefabPool(_prefabInstanceDatas.Values[i].PrefabResourcePath, 
                        parent, null, _prefabLightmapDatas.ContainsKey(_prefabInstanceDatas.Values[i].PrefabResourcePath) ? _prefabLightmapDatas[_prefabInstanceDatas.Values[i].PrefabResourcePath] : null, false, -1, PrefabPoolManager.PrefabPriority.Medium);
                    // Waits one frame at a time until this pool finishes, so the pools are built
                    // one after another.
                    while (!newPrefabPool.IsCompleted)
                    {
                        yield return null;
                    }
                    if (!newPrefabPool.IsSuccess || null == newPrefabPool.BaseInstance)
                    {
                        LogManager.LogError("预设池生成失败", _prefabInstanceDatas.Values[i].PrefabResourcePath);
                        continue;
                    }
                    //预加载一些无法在合批中加载的效果资源
                    var necArr = newPrefabPool.BaseInstance.GetComponent<NormalEffectArrayComponent>();
                    if (null != necArr)
                    {
                        yield return necArr.PreloadAsync();
                    }
                    //增加引用计数
                    SceneModel.Instance.UsePreloadedPrefabPool(newPrefabPool.Name);
                    //保存当前预设池
                    dict[_prefabInstanceDatas.Keys[i]] = new Pair<PrefabPool, TransformHelper.TransformData>(newPrefabPool, _prefabInstanceDatas.Values[i].TransformData);
                }
            }
            //去掉小数点多余的位数
            for (var i = sceneConfigs.Length - 1; i >= 0; --i)
            {
                // Runs for each index i from the last down to 0, cloning and rounding the points
                // of type i. Every type in the array's range must have a sub-config, since a null
                // from GetSceneSubConfig makes this line throw.
                sceneConfigs[i].Points = (GetSceneSubConfig((SceneSubConfig.SceneConfigType)i).Points.Clone() as PointDataSerializable2DArray).ToLimitedPrecisionDecimal();
            }
            // jianZhus must be non-null. It is emptied and refilled even when dict is null.
            jianZhus.Clear();
            for (var i = 0; i < _jianZhus.Count; i++)
            {
                // Each entry is cloned, so runtime changes do not touch the serialized list. A
                // repeated Index makes Add throw.
                jianZhus.Add(_jianZhus[i].Index, new BaiJianObject() { JianZhu = _jianZhus[i].Clone() as CombatJianZu });
            }
        }

        //加载场景设置
        public IEnumerator LoadSceneSettingAsync()
        {
            yield return _sceneSetting.LoadAsync();
        }

        private SceneSubConfig GetSceneSubConfig(SceneSubConfig.SceneConfigType sceneConfigType)
        {
            // Maps each listed enum value to its serialized field; any other value gives null.
            switch (sceneConfigType)
            {
                case SceneSubConfig.SceneConfigType.Public:
                    return _publicSceneConfig;
                case SceneSubConfig.SceneConfigType.Login:
                    return _loginSceneConfig;
                case SceneSubConfig.SceneConfigType.Hall:
                    return _hallSceneConfig;
                case SceneSubConfig.SceneConfigType.BattleAttacker:
                    return _battleAttackerSceneConfig;
                case SceneSubConfig.SceneConfigType.BattleDefender:
                    return _battleDefenderSceneConfig;
                case SceneSubConfig.SceneConfigType.JiaoFei:
                    return _combatJianFei;
            }
            return null;
        }
    }
}
