/*
 * Holds serializable settings for a UI dynamic effect and its controller. Enum-valued settings are
 * stored as strings and parsed on every property read through ToEnum. The fallback passed is the
 * enum's invalid member, or SortingLayerType.Default for the sorting layer.
 */
using System;
using UnityEngine;
using com.bribevex.Common;
// ReSharper disable once CheckNamespace

namespace com.bribevex.SDK.UI
{
    [Serializable]
    public class UIDynamicEffectControllerData
    {
        /// <summary>
        /// Kept private and serialized as text. ControllerType parses it each time it is read.
        /// </summary>
        [SerializeField]
        string _controllerTypeString = TypeUtils.GetEnumInvalid<UIDynamicEffectControllerType>().ToString();

        public float LogicTime;
        public float DelayTime;
        /// <summary>
        /// Defaults to -1 here, whereas UIDynamicEffectData.SameTimeShowMaxCount defaults to 0.
        /// </summary>
        public int SameTimeShowMaxCount = -1;
        public UIDynamicEffectControllerType ControllerType => _controllerTypeString.ToEnum(TypeUtils.GetEnumInvalid<UIDynamicEffectControllerType>());
    }

    // ReSharper disable InconsistentNaming
    [Serializable]
    public class UIDynamicEffectData
    {
        /// <summary>
        /// These strings are the stored form of Id and SortingLayerType. Editing them changes those
        /// properties on the next read.
        /// </summary>
        public string UIDynamicEffectNameString = TypeUtils.GetEnumInvalid<UIDynamicEffectName>().ToString();
        public UIDynamicEffectControllerData ControllerData = new UIDynamicEffectControllerData();
        public string PrefabPath;
        public string SortingLayerTypeString = SortingLayerType.Default.ToString();
        public bool IsPool;
        public int SameTimeShowMaxCount;

        public UIDynamicEffectName Id => UIDynamicEffectNameString.ToEnum(TypeUtils.GetEnumInvalid<UIDynamicEffectName>());
        public SortingLayerType SortingLayerType => SortingLayerTypeString.ToEnum(SortingLayerType.Default);
    }
    // ReSharper restore InconsistentNaming
}
