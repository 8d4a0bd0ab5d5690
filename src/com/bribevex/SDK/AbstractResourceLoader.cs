/*
 * Shares one loader per loader type and path, with reference counting. GetShared creates the
 * loader or reuses an existing one and adds a reference. A subclass calls Finish once loading is
 * done, which stores the result and fires the callbacks queued by AddFinishedAction exactly once.
 * Release drops a reference, and a loader whose count reaches zero is queued in UnUsesLoaders.
 * DoGarbageCollect then disposes queued loaders that are still unreferenced and removes them from
 * the shared table. Code waiting on a loader can poll it with WaitForCompleteAsync.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using Object = UnityEngine.Object;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 资源加载器基类：同类型同路径共享一个加载器并计引用，引用归零进入UnUsesLoaders，由DoGarbageCollect回收
    /// </summary>
    public abstract class AbstractResourceLoader
    {
        private static readonly Dictionary<string, AbstractResourceLoader> s_SharedLoaders = new Dictionary<string, AbstractResourceLoader>();

        public static readonly List<AbstractResourceLoader> UnUsesLoaders = new List<AbstractResourceLoader>();

        private string _sharedKey;
        private Action<bool, Object> _finishedActions;

        public string Path { get; protected set; }
        public Object ResultObject { get; private set; }
        public bool IsCompleted { get; private set; }
        public bool IsSuccess => IsCompleted && null != ResultObject;
        public int RefCount { get; private set; }
        public bool IsDisposed { get; private set; }

        protected static L GetShared<L>(string path, out bool isNew) where L : AbstractResourceLoader, new()
        {
            // Key example: a loader type with full name MyLoader and path "a/b" gives
            // "MyLoader|a/b". The same path under another loader type gets its own loader.
            string key = typeof(L).FullName + "|" + path;
            isNew = !s_SharedLoaders.TryGetValue(key, out var loader);
            if (isNew)
            {
                loader = new L { Path = path, _sharedKey = key };
                s_SharedLoaders.Add(key, loader);
            }
            // Both new and reused loaders gain one reference here. A loader released to zero and
            // fetched again before garbage collection is therefore taken back out of UnUsesLoaders
            // and survives.
            loader.Retain();
            return (L)loader;
        }

        protected static IEnumerable<L> GetSharedLoaders<L>() where L : AbstractResourceLoader
        {
            // Returns a fresh list, so the caller may iterate it while the shared table changes.
            var loaders = new List<L>();
            foreach (var loader in s_SharedLoaders.Values)
            {
                if (loader is L typed)
                {
                    loaders.Add(typed);
                }
            }
            return loaders;
        }

        protected void Retain()
        {
            ++RefCount;
            UnUsesLoaders.Remove(this);
        }

        protected void AddFinishedAction(Action<bool, Object> action)
        {
            if (null == action)
            {
                return;
            }
            // A callback added after completion runs at once with the stored result instead of
            // being queued.
            if (IsCompleted)
            {
                action(IsSuccess, ResultObject);
                return;
            }
            _finishedActions += action;
        }

        protected void Finish(Object result)
        {
            // Later calls are ignored and the first result is kept.
            if (IsCompleted)
            {
                return;
            }
            ResultObject = result;
            IsCompleted = true;
            // A failure is logged only while someone still holds a reference.
            if (null == result && RefCount > 0)
            {
                LogManager.LogError("资源加载失败", Path);
            }
            // The callbacks are detached before they run, so each fires once. They are dropped if
            // the loader is already disposed. If one handler in the chain throws, the handlers
            // after it don't run; the exception is logged.
            var actions = _finishedActions;
            _finishedActions = null;
            if (null == actions || IsDisposed)
            {
                return;
            }
            try
            {
                actions(IsSuccess, result);
            }
            catch (Exception e)
            {
                LogManager.LogException(e);
            }
        }

        public virtual void Release()
        {
            // An extra Release only logs a warning, so RefCount never goes below zero.
            if (RefCount <= 0)
            {
                LogManager.LogWarning("资源加载器已经释放", Path);
                return;
            }
            // Only the step down to zero queues the loader, so it is queued once per drop to zero.
            if (--RefCount == 0)
            {
                UnUsesLoaders.Add(this);
            }
        }

        public static void Release<T>(ref T loader) where T : AbstractResourceLoader
        {
            if (null == loader)
            {
                return;
            }
            loader.Release();
            loader = null;
        }

        /// <summary>
        /// 回收所有引用为0的加载器（回收时又释放的加载器留到下一次）
        /// </summary>
        public static void DoGarbageCollect()
        {
            // Copying and clearing first means loaders released from inside OnDispose land in the
            // fresh list and wait for the next call.
            var loaders = UnUsesLoaders.ToArray();
            UnUsesLoaders.Clear();
            foreach (var loader in loaders)
            {
                // Skips loaders that were fetched again after their release and those already
                // disposed.
                if (loader.RefCount > 0 || loader.IsDisposed)
                {
                    continue;
                }
                loader.IsDisposed = true;
                if (null != loader._sharedKey)
                {
                    s_SharedLoaders.Remove(loader._sharedKey);
                }
                loader._finishedActions = null;
                loader.OnDispose();
                // Cleared after OnDispose, so subclasses can still read ResultObject while
                // disposing.
                loader.ResultObject = null;
            }
        }

        protected virtual void OnDispose()
        {
            LogManager.Log("回收资源加载器", Path);
        }

        public IEnumerator WaitForCompleteAsync()
        {
            // Ends on completion or disposal; the caller must check IsSuccess afterwards.
            while (!IsCompleted && !IsDisposed)
            {
                yield return null;
            }
        }

        public static IEnumerator WaitForCompleteAsync(AbstractResourceLoader loader)
        {
            // Also ends at once for a null loader.
            while (null != loader && !loader.IsCompleted && !loader.IsDisposed)
            {
                yield return null;
            }
        }
    }
}
