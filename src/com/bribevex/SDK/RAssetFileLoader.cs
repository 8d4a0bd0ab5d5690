/*
 * Loads one asset of type T from Resources, sharing a loader per path through GetShared so
 * repeated requests reuse the same loader and result. Callbacks are queued on the loader and
 * receive the result cast to T. Synchronous requests load immediately with Resources.Load unless
 * the loader has already completed. Asynchronous requests start a coroutine on a new loader, or
 * wait on an existing one. The extension is stripped from the path before loading.
 */
using System;
using System.Collections;
using com.bribevex.Common;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 从Resources加载一个资源文件（同步或异步），同类型同路径共享
    /// </summary>
    public class RAssetFileLoader<T> : AbstractResourceLoader where T : Object
    {
        public T Asset => ResultObject as T;

        public static RAssetFileLoader<T> Load(string path, Action<bool, T> callback = null, bool isSync = true)
        {
            return LoadShared<RAssetFileLoader<T>>(path, callback, isSync);
        }

        protected static L LoadShared<L>(string path, Action<bool, T> callback, bool isSync) where L : RAssetFileLoader<T>, new()
        {
            var loader = GetShared<L>(path, out bool isNew);
            if (null != callback)
            {
                loader.AddFinishedAction((isOk, obj) => callback(isOk, obj as T));
            }
            // 异步请求：新加载器开协程（开不了就同步），已在加载的等它完成；同步请求立即加载
            if (loader.IsCompleted || (!isSync && (!isNew || loader.StartLoadAsync())))
            {
                return loader;
            }
            // A synchronous request also loads here when the same loader is still loading
            // asynchronously.
            loader.LoadNow();
            return loader;
        }

        private void LoadNow()
        {
            // An empty path finishes with null without calling Resources.
            Finish(string.IsNullOrEmpty(Path) ? null : Resources.Load<T>(PathUtils.GetPathWithoutExtension(Path)));
        }

        private bool StartLoadAsync()
        {
            return !string.IsNullOrEmpty(Path) && null != ContextEntranceUtils.StaticStartCoroutine(LoadAsync());
        }

        private IEnumerator LoadAsync()
        {
            var request = Resources.LoadAsync<T>(PathUtils.GetPathWithoutExtension(Path));
            while (!request.isDone)
            {
                yield return null;
            }
            // If the loader was disposed while the request was pending, Finish is skipped.
            if (!IsDisposed)
            {
                Finish(request.asset as T);
            }
        }
    }
}
