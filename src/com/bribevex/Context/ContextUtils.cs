/*
 * Starts module contexts as GameObjects and keeps registered models in one set that TickModel
 * advances. StartContext looks under the entrance root for a child named after the root type. If
 * that child already carries the component, it logs and stops. Otherwise it reuses or creates the
 * object, adds the component, reparents it and records the model.
 */
using com.bribevex.Common;
using Wintellect.PowerCollections;
using UnityEngine;
using com.bribevex.SDK;
using strange.extensions.context.impl;

namespace com.bribevex.Context
{
    /// <summary>
    /// 上下文帮助类
    /// </summary>
    public static class ContextUtils
    {
        public static Set<IModelSingleton> AllModelSingletons = new Set<IModelSingleton>();

	    public static void StartContext<TRoot>(Transform parentContext, IModelSingleton model)
		    where TRoot : ContextView
	    {
			var typeName = TypeUtils.GetTypeNameWithoutNamespace(typeof(TRoot));
            var contextGo = ContextEntranceUtils.EntranceRoot.transform.Find(typeName);
		    var context = null != contextGo ? contextGo.GetComponent<TRoot>() : null;
		    if (null != context)
		    {
				LogManager.LogError(typeName,"模块已经启动过");
			    return;
		    }

		    var go = null != contextGo ? contextGo.gameObject : new GameObject(typeName);
		    go.AddComponent<TRoot>();

		    go.transform.SetParentSilent(parentContext);

		    if (null!=model)
		    {
			    AllModelSingletons.Add(model);
		    }
		}

	    public static void TickModel(float deltaTimeInSecond)
	    {
		    foreach (var singleton in AllModelSingletons)
		    {
				// Each model ticks inside its own try, so one that throws is logged and the rest
				// still tick.
				try
				{
				    singleton.Tick(deltaTimeInSecond);
				}
				catch (System.Exception e)
				{
				    LogManager.LogException(e);
				}
		    }
	    }
	}
}
