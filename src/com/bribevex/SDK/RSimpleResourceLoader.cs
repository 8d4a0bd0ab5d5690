/*
 * Gives each concrete loader type L a static Load that returns L itself; the `new` modifier hides
 * the base Load, and requests go through LoadShared<L>, so the loader created or reused is of type
 * L.
 */
using System;
using Object = UnityEngine.Object;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 按资源类型区分的加载器：L.Load(path, callback, isSync) 返回L
    /// </summary>
    public abstract class RSimpleResourceLoader<L, T> : RAssetFileLoader<T>
        where L : RSimpleResourceLoader<L, T>, new()
        where T : Object
    {
        public static new L Load(string path, Action<bool, T> callback = null, bool isSync = true)
        {
            return LoadShared<L>(path, callback, isSync);
        }
    }
}
