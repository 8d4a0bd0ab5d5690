/*
 * Keeps every open UI dynamic effect grouped by effect name, and each group holds its live
 * controllers and one prefab pool. Open builds a controller through the factory with no view,
 * starts an asynchronous spawn from the group's pool and returns at once. When the spawn finishes,
 * the view is attached, IsLoadComplete is set, and a LifeTimeHelper end action routes back to
 * Destroy(controller). Clear and the Destroy overloads cancel controllers, then return views to
 * the pool or destroy them. The config getters read the shared effect config and fall back to zero
 * or an invalid enum.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.Events;

namespace com.bribevex.SDK.UI
{
    public class UIDynamicEffectManager
    {
        /// <summary>
        /// One per effect name. Controllers are kept in open order, so the first entry is the
        /// oldest still alive.
        /// </summary>
        private class UIDynamicEffectGroup
        {
            public readonly List<IUIDynamicEffectController> Controllers = new List<IUIDynamicEffectController>();
            public PrefabPool PrefabPool = null;

        }
        
        private readonly Dictionary<UIDynamicEffectName, UIDynamicEffectGroup> _uiDynamicEffectDict = new Dictionary<UIDynamicEffectName, UIDynamicEffectGroup>();

        #region prefab
        
        /// <summary>
        /// Treats every controller still present as leaked: it logs a warning, destroys the
        /// controller and releases its view. It then deletes every pool and drops all groups, so
        /// later Opens rebuild the pools.
        /// </summary>
        public void Clear()
        {
            foreach (var group in _uiDynamicEffectDict.Values)
            {
                if (null == group)
                {
                    continue;
                }
                // Walks backwards, and an exception for one controller is logged as a warning
                // before the loop moves to the next.
                for (int i = group.Controllers.Count - 1; i >= 0; i--)
                {
                    IUIDynamicEffectController controller = group.Controllers[i];
                    try
                    {
                        LogManager.LogWarning("如果看到这句话，就说明有动效没释放，不会有bug，但是要通知前端：", controller.Name);
                        controller.Destroy();
                        if (null != group.PrefabPool)
                        {
                            group.PrefabPool.Despawn(controller.View.gameObject);
                        }
                        else
                        {
                            // Without a pool, an inactive view is skipped and left in the scene.
                            if (!controller.View.gameObject.activeSelf)
                            {
                                continue;
                            }
                            controller.View.transform.SetParentSilent(null);
                            controller.View.gameObject.Destroy();
                        }
                    }
                    catch (Exception e)
                    {
                        LogManager.LogWarning("如果看到这句话，就说明有动效没释放，不会有bug，但是要通知前端：", e, controller.Name);
                    }
                    
                }
                if (null != group.PrefabPool)
                {
                    ManagerMediator.PrefabPoolManager.DeletePrefabPool(group.PrefabPool);
                }
            }
            _uiDynamicEffectDict.Clear();
        }

        public IUIDynamicEffectController Open(UIDynamicEffectName uiDynamicEffectName, Transform parent = null, UnityAction<IUIDynamicEffectController> destroyEvent = null)
        {
            // Create returns a controller only after adding its group, so the lookup below finds
            // it.
            var controller = Create(uiDynamicEffectName, parent, destroyEvent);
            if (null == controller)
            {
                LogManager.LogError("Can't create ui dynamcontroller");
                return null;
            }

            UIDynamicEffectGroup group = _uiDynamicEffectDict[uiDynamicEffectName];
            group.Controllers.Add(controller);

            // -1 means no limit. With a limit of 2, a third Open makes the count 3, so the oldest
            // controller is destroyed and removed, leaving 2. Each Open removes at most one.
            if (controller.ControllerData.SameTimeShowMaxCount != -1)
            {
                if (_uiDynamicEffectDict[uiDynamicEffectName].Controllers.Count >
                    controller.ControllerData.SameTimeShowMaxCount)
                {
                    Destroy(group.Controllers.First());
                }
            }
           
            return controller;
        }

        /// <summary>
        /// Ignores unknown names. It destroys every controller of the group and empties the list,
        /// but keeps the group and its pool for later Opens.
        /// </summary>
        public void Destroy(UIDynamicEffectName uiDynamicEffectName)
        {
            if (!_uiDynamicEffectDict.ContainsKey(uiDynamicEffectName))
            {
                return;
            }
            var group = _uiDynamicEffectDict[uiDynamicEffectName];
            for (int i = 0; i < group.Controllers.Count; i++)
            {
                try
                {
                    group.Controllers[i].Destroy();
                    if (null != group.PrefabPool)
                    {
                        group.PrefabPool.Despawn(group.Controllers[i].View.gameObject);
                    }
                    else
                    {
                        // Without a pool, an inactive view is skipped and left in place.
                        if (!group.Controllers[i].View.gameObject.activeSelf)
                        {
                            continue;
                        }
                        group.Controllers[i].View.transform.SetParentSilent(null);
                        group.Controllers[i].View.gameObject.Destroy();
                    }
                }
                catch (Exception e)
                {
                    // Each failure is logged and the loop goes on to the next controller.
                    LogManager.LogWarning("如果看到这句话，就说明有逻辑Controllers被Destroy后没有remove掉,这是空指针报错 不会有bug，但是要通知前端：", e);
                }
            }
            group.Controllers.Clear();
        }

        public void DestoryOverFlowPrefabs(UIDynamicEffectName uiDynamicEffectName)
        {
            if (!_uiDynamicEffectDict.ContainsKey(uiDynamicEffectName))
            {
                return;
            }
        }

        /// <summary>
        /// Ignores null controllers and names with no group. Otherwise it cancels the controller,
        /// removes it from its group and releases the view. This is also what LifeTimeHelper's end
        /// action calls.
        /// </summary>
        public void Destroy(IUIDynamicEffectController controller)
        {
            if (controller == null || !_uiDynamicEffectDict.ContainsKey(controller.Name))
            {
                return;
            }
            controller.Destroy();
            _uiDynamicEffectDict[controller.Name].Controllers.Remove(controller);
            
            // With both a pool and a view, the view goes back to the pool. With no view, nothing
            // more is released. Otherwise the view is detached and destroyed.
            if (null != _uiDynamicEffectDict[controller.Name].PrefabPool && null != controller.View)
            {
                _uiDynamicEffectDict[controller.Name].PrefabPool.Despawn(controller.View.gameObject);
                return;
            }
            if (null == controller.View)
            {
                return;
            }
            controller.View.transform.SetParentSilent(null);
            controller.View.gameObject.Destroy();
        }

        /// <summary>
        /// The config getters return 0, or the invalid enum value, when the name has no config
        /// entry; Find has already logged an error in that case.
        /// </summary>
        public float GetLogicTime(UIDynamicEffectName uiDynamicEffectName)
        {
            UIDynamicEffectData uiDynamicEffectData = ManagerMediator.ConfigManager.UIDynamicEffectConfig.Find(uiDynamicEffectName);
            if (uiDynamicEffectData != null)
            {
                return uiDynamicEffectData.ControllerData.LogicTime;
            }
            return 0;
        }
        
        public float GetDelayTime(UIDynamicEffectName uiDynamicEffectName)
        {
            UIDynamicEffectData uiDynamicEffectData = ManagerMediator.ConfigManager.UIDynamicEffectConfig.Find(uiDynamicEffectName);
            if (uiDynamicEffectData != null)
            {
                return uiDynamicEffectData.ControllerData.DelayTime;
            }
            return 0;
        }

        public UIDynamicEffectControllerType GetUIDynamicEffectControllerType(UIDynamicEffectName uiDynamicEffectName)
        {
            UIDynamicEffectData uiDynamicEffectData = ManagerMediator.ConfigManager.UIDynamicEffectConfig.Find(uiDynamicEffectName);
            if (uiDynamicEffectData != null)
            {
                return uiDynamicEffectData.ControllerData.ControllerType;
            }
                
            return TypeUtils.GetEnumInvalid<UIDynamicEffectControllerType>();
        }
        
        public UIDynamicEffectControllerData GetControllerData(UIDynamicEffectName uiDynamicEffectName)
        {
            UIDynamicEffectData uiDynamicEffectData = ManagerMediator.ConfigManager.UIDynamicEffectConfig.Find(uiDynamicEffectName);
            return uiDynamicEffectData?.ControllerData;
        }

        /// <summary>
        /// 预加载UI节点，如果节点不存在创建PrefabPool
        /// </summary>
        public void Preload(UIDynamicEffectName uiDynamicEffectName)
        {
            // 非法的枚举值不预加载
            if (!TypeUtils.IsEnumDefined(uiDynamicEffectName))
            {
                return;
            }
            // Only defined enum values reach pool creation; undefined ones return silently.
            CreatePrefabPool(uiDynamicEffectName);
        }
        /// <summary>
        /// 预加载UI节点，如果节点不存在创建PrefabPool
        /// </summary>
        public IEnumerator PreloadAsync(UIDynamicEffectName uiDynamicEffectName)
        {
            // Waits for the end of the current frame before creating the pool. Unlike Preload, it
            // does not check that the name is a defined enum value.
            yield return new WaitForEndOfFrame();

            CreatePrefabPool(uiDynamicEffectName);
        }

        /// <summary>
        /// Needs a config entry. It adds the group if absent and returns early when a pool already
        /// exists, so every Open for a name shares one pool.
        /// </summary>
        private void CreatePrefabPool(UIDynamicEffectName uiDynamicEffectName)
        {
            UIDynamicEffectData uiDynamicEffectData = ManagerMediator.ConfigManager.UIDynamicEffectConfig.Find(uiDynamicEffectName);
            if (uiDynamicEffectData == null)
            {
                LogManager.LogError("Invalid database");
                return;
            }

            if (!_uiDynamicEffectDict.ContainsKey(uiDynamicEffectName))
            {
                _uiDynamicEffectDict.Add(uiDynamicEffectName, new UIDynamicEffectGroup());
            }
            if (null != _uiDynamicEffectDict[uiDynamicEffectName].PrefabPool)
            {
                return;
            }
            // Builds the pool from the configured prefab path, passing the negation of IsPool, -1
            // and medium priority.
            _uiDynamicEffectDict[uiDynamicEffectName].PrefabPool = ManagerMediator.PrefabPoolManager.NewPrefabPool(
                uiDynamicEffectData.PrefabPath,
                null,
                null,
                null,
                !uiDynamicEffectData.IsPool,
                -1,
                PrefabPoolManager.PrefabPriority.Medium,
                null);
        }

        private IUIDynamicEffectController Create(UIDynamicEffectName uiDynamicEffectName, Transform parent, UnityAction<IUIDynamicEffectController> destroyEvent = null)
        {
            UIDynamicEffectData uiDynamicEffectData = ManagerMediator.ConfigManager.UIDynamicEffectConfig.Find(uiDynamicEffectName);
            if (uiDynamicEffectData == null)
            {
                LogManager.LogError("Invalid database");
                return null;
            }

            // A mismatch only logs, and creation continues with the requested name.
            if (uiDynamicEffectName != uiDynamicEffectData.Id)
            {
                LogManager.LogError("Invalid ui dynamic effect data ", uiDynamicEffectName);
            }

            var uiRoot = ContextRoot<UIRoot, UIContext>.Instance.CrossContext;
            // A null parent falls back to the canvas for the configured sorting layer.
            Transform parent2 = parent ?? uiRoot.InjectionBinder.GetInstance<UIModel>().GetCanvas(uiDynamicEffectData.SortingLayerType).transform;
            if (null == parent2)
            {
                LogManager.LogError("Invalid parent");
                return null;
            }
            if (!_uiDynamicEffectDict.ContainsKey(uiDynamicEffectName))
            {
                _uiDynamicEffectDict.Add(uiDynamicEffectName, new UIDynamicEffectGroup());
            }
            CreatePrefabPool(uiDynamicEffectName);
            // A failed pool creation aborts here, so a returned controller always has a pool to
            // spawn from.
            if (null == _uiDynamicEffectDict[uiDynamicEffectName].PrefabPool)
            {
                LogManager.LogError("加载预设池出错", uiDynamicEffectName);
                return null;
            }

            // The controller starts with no view; InstantiateAsync assigns it once the spawn
            // completes.
            UIDynamicEffectController newUIDynamicEffect = UIDynamicEffectControllerFactory.New(uiDynamicEffectData.ControllerData, uiDynamicEffectName, null, destroyEvent);
            if (null == newUIDynamicEffect)
            {
                LogManager.LogError("Can not get widget of ui ", uiDynamicEffectName, " of ", uiDynamicEffectData.PrefabPath);
                return null;
            }
            
            // Returns before the spawn finishes, so callers get a controller whose View may still
            // be null; its play coroutines wait for IsLoadComplete.
            ContextEntranceUtils.StaticStartCoroutine(InstantiateAsync(newUIDynamicEffect, uiDynamicEffectName, parent2));
            
            return newUIDynamicEffect;
        }

        private IEnumerator InstantiateAsync(UIDynamicEffectController uiDynamicEffectController,
            UIDynamicEffectName uiDynamicEffectName, Transform parent)
        {
            UIDynamicEffectData uiDynamicEffectData = ManagerMediator.ConfigManager.UIDynamicEffectConfig.Find(uiDynamicEffectName);

            if (uiDynamicEffectData == null)
            {
                LogManager.LogError("Invalid database");
                yield break;
            }

            if (null == parent)
            {
                LogManager.LogError("Invalid parent");
                yield break;
            }

            // The group is looked up by the data's Id, which Create checked against the requested
            // name.
            if (!_uiDynamicEffectDict.TryGetValue(uiDynamicEffectData.Id, out _))
            {
                LogManager.LogError("can't find ui dynamic effect group ", uiDynamicEffectData.Id);
                yield break;
            }

            // Spawns inactive under the parent, and the callback runs when the instance is ready
            // or has failed.
            yield return _uiDynamicEffectDict[uiDynamicEffectData.Id].PrefabPool.SpawnAsync(false, parent, (go) =>
            {
                // Set before the null check, so waiting play coroutines resume even when the spawn
                // failed. They then stop at their null View check.
                uiDynamicEffectController.IsLoadComplete = true;

                if (null == go)
                {
                    LogManager.LogError("Can not instantiate ui ", uiDynamicEffectData.Id, " of ", uiDynamicEffectData.PrefabPath);
                    return;
                }

                uiDynamicEffectController.View = go.TouchComponent<TweenGroup>();//NOTE：这个得分配在前面，因为下面的End之后需要调用Destroy中用到了根据Name取了View
                //关于动效生命周期的特别说明：目前所有UI动效都需要做为GameObject挂载脚本或事件对生命周期的检测。
                //如果是粒子，结束时将“直接关闭”而非等待粒子消失，这样意味着所有结尾都有一个渐隐效果（自行实现），
                //这样避免了很多检测问题，但一定要注意，这样会导致出现的粒子会突然渐隐消失（如点击前的鼠标按钮）。

                LifeTimeHelper lifeTime = go.GetComponent<LifeTimeHelper>();
                // A helper added here starts disabled.
                if (null == lifeTime)
                {
                    lifeTime = go.AddComponent<LifeTimeHelper>();
                    lifeTime.enabled = false;
                }
                // When the helper ends, it routes through Destroy(controller), which cancels
                // pending tasks, removes the controller from its group and returns the view to the
                // pool.
                lifeTime.EndAction = () =>
                {
                    Destroy(uiDynamicEffectController);
                };
            });
        }
        #endregion
    }
}
