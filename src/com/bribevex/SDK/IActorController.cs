/*
 * Contract for an object that owns an IActor: asynchronous instantiation through a
 * PrefabPoolManager with a show flag and priority, lookup of model attachment points by an enum
 * value, adding and removing effect objects with optional fade-out, and setting the layer.
 */
using System.Collections;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 演员控制器，由ActorObjectManager按GUID管理
    /// </summary>
    public interface IActorController : IObject
    {
        IActor IActor { get; }

        IEnumerator InstantiateAsync(bool isShow, PrefabPoolManager prefabPoolManager, PrefabPoolManager.PrefabPriority priority = PrefabPoolManager.PrefabPriority.Medium);

        Transform GetModelPointTransform(System.Object modelPointEnumName);

        void AddEffect(GameObject effect);

        void RemoveEffect(GameObject effect, bool isFadeOut = true);

        void SetLayer(int layer);
    }
}
