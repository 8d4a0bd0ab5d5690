/*
 * Manages logic objects keyed by Guid. A dictionary handles lookup and a list keeps the order
 * objects were added in. Tick walks a snapshot of the list: it destroys objects flagged
 * IsNeedDestroy and ticks the rest in order, logging any exception so one object can't stop the
 * others. DestroyObject only sets the flag, so the object is removed on the next Tick;
 * DestroyObjectImmediately removes it at once.
 */
using System.Collections.Generic;
using com.bribevex.Common;

namespace com.bribevex.Core
{
    /// <summary>
    /// 按GUID管理逻辑对象：每帧Tick，标记IsNeedDestroy的对象在下一次Tick时销毁
    /// </summary>
    public class ObjectManager<T> : IObjectManager where T : class, IObject
    {
        /// <summary>
        /// Both collections always hold the same set of objects; every removal goes through
        /// DestroyObjectReally.
        /// </summary>
        private readonly Dictionary<ulong, T> _objects = new Dictionary<ulong, T>();
        private readonly List<T> _orderedObjects = new List<T>();

        public void Add(T obj)
        {
            if (obj == null)
            {
                return;
            }

            // A second object with an existing Guid is rejected with an error, and the first one
            // stays registered.
            if (_objects.ContainsKey(obj.Guid))
            {
                LogManager.LogError("ObjectManager 已存在GUID ", obj.Guid, " ", obj);
                return;
            }

            _objects.Add(obj.Guid, obj);
            _orderedObjects.Add(obj);
        }

        public T GetObjectByGUID(ulong guid)
        {
            T obj;
            return _objects.TryGetValue(guid, out obj) ? obj : null;
        }

        public void DestroyObject(ulong guid)
        {
            var obj = GetObjectByGUID(guid);
            if (obj != null)
            {
                obj.IsNeedDestroy = true;
            }
        }

        public void DestroyObjectImmediately(T obj)
        {
            // Acts only if the registered object under that Guid is this exact instance, so a
            // different object sharing the Guid is ignored.
            if (obj == null || GetObjectByGUID(obj.Guid) != obj)
            {
                return;
            }

            DestroyObjectReally(obj);
        }

        protected virtual void DestroyObjectReally(T obj)
        {
            _objects.Remove(obj.Guid);
            _orderedObjects.Remove(obj);
            // The flag is set on the immediate path too, so holders of the object can see it is
            // gone. Exceptions from Destroy are logged after removal has already finished.
            obj.IsNeedDestroy = true;
            try
            {
                obj.Destroy();
            }
            catch (System.Exception e)
            {
                LogManager.LogException(e);
            }
        }

        public void Tick(float deltaTimeInSecond)
        {
            // The snapshot lets Tick callbacks add or destroy objects without breaking the loop.
            foreach (var obj in _orderedObjects.ToArray())
            {
                // Skips objects removed earlier in this pass; for example, if A's Tick destroys B
                // immediately, B is neither ticked nor destroyed twice.
                if (GetObjectByGUID(obj.Guid) != obj)
                {
                    continue;
                }

                if (obj.IsNeedDestroy)
                {
                    DestroyObjectReally(obj);
                    continue;
                }

                try
                {
                    obj.Tick(deltaTimeInSecond);
                }
                catch (System.Exception e)
                {
                    LogManager.LogException(e);
                }
            }
        }

        public virtual void Destroy()
        {
            // Tears down every registered object in order, using the same snapshot and identity
            // check as Tick.
            foreach (var obj in _orderedObjects.ToArray())
            {
                if (GetObjectByGUID(obj.Guid) == obj)
                {
                    DestroyObjectReally(obj);
                }
            }
        }
    }
}
