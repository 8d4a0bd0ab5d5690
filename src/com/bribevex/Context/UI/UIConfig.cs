/*
 * Holds the serializable table of UI settings as a sorted dictionary from a name string to a
 * UIData entry. Enum settings are stored as strings and parsed by read-only properties on every
 * access, falling back to a fixed value when parsing fails. Entries are keyed by the parsed Id
 * rather than the raw UIName. Check reports any entry whose key and UIName differ.
 */
using System.Collections.Generic;
using UnityEngine;
using Wintellect.PowerCollections;
using com.bribevex.Common;

namespace com.bribevex.Context.UI
{
    [System.Serializable]
    public class UIConfig : JsonData
    {
        [System.Serializable]
        public class UIDataSerializableDictionary : QuickSerializableSortedDictionary<string, UIData> { }

        public enum CameraFieldOfView : int
        {
            WideAngle = 45,     // 广角
            TelePhoto = 10,     // 长焦
        }

        public enum CacheType : int
        {
            Cache0 = 0, // 关闭就回收
            Cache1 = 1, // 缓存1分钟后回收(可打开期间参数重置时间)
            Cache30 = 30,   // 缓存30分钟
            Cache999 = 999, // 不回收，只是关闭时隐藏
        }

        [System.Serializable]
        public class UIData
        {
            public string UIName;       // UI名称

            public UIDefine.Name Id     // UIID
            {
                // Re-parsed on each read; a UIName that names no UIDefine.Name member yields the
                // value from GetEnumInvalid.
                get { return StringUtils.ToEnum(UIName, TypeUtils.GetEnumInvalid<UIDefine.Name>()); }
            }

            public float AutoHideTime;      // 自动隐藏时间
            public string OpenOptionString; // UI打开方式
            
            public UIDefine.OpenType Type
            {
                get { return StringUtils.ToEnum(OpenOptionString, TypeUtils.GetEnumInvalid<UIDefine.OpenType>()); }
            }

            public string PrefabPath;   // 资源路径
            public bool IsSortingLayerTypeCustom;   // 是否是自定义层号(如果不是自定义层，则使用UIModel.CanvasKeyString作为层key)
            public string SortingLayerTypeString;   // Sorting Layer Type
            public SortingLayerType SortingLayerType
            {
                get { return StringUtils.ToEnum(SortingLayerTypeString, TypeUtils.GetEnumInvalid<SortingLayerType>()); }
            }

            public string UI3DCameraFieldOfViewString;
            public CameraFieldOfView UI3DCameraFieldOfView
            {
                // An empty or unrecognised string yields WideAngle, so an entry can leave this
                // field blank.
                get { return StringUtils.ToEnum(UI3DCameraFieldOfViewString, CameraFieldOfView.WideAngle); }
            }

            public string CacheTypeString;      // 类型
            public CacheType CacheType
            {
                // An unparsed string falls back to Cache0 the same way.
                get { return StringUtils.ToEnum(CacheTypeString, CacheType.Cache0); }
            }
            public long ExtraCacheTime; // 额外缓存时间(单位:秒)
            /// <summary>
            /// As a const it is shared by all entries and is not serialized with them.
            /// </summary>
            public const long ExtraCacheTimePerOpen = 30; // 再次打开时增加的时间(单位:秒)
            public bool IsRecyleImmediatelyOnChangeScene;   // 是否在切换场景时立即释放

            public UIData() { }
        }

        [SerializeField] private UIDataSerializableDictionary _values = new UIDataSerializableDictionary();

        public int Count
        {
            get { return _values.Count; }
        }

        public void Add(UIData value)
        {
            // The key is Id.ToString(), not UIName, so two entries whose names both fail to parse
            // map to the same key.
            _values.Add(value.Id.ToString(), value);
        }

        public void Remove(UIDefine.Name id)
        {
            _values.Remove(id.ToString());
        }

        public void Remove(string idString)
        {
            _values.Remove(idString);
        }

        /// <summary>
        /// Visits entries in the dictionary's enumeration order and stops as soon as doAction
        /// returns false.
        /// </summary>
        public void Foreach(System.Func<string, UIData, bool> doAction)
        {
            foreach (KeyValuePair<string, UIData> kvp in _values)
            {
                if (!doAction(kvp.Key, kvp.Value))
                {
                    break;
                }
            }
        }

        public UIData Find(UIDefine.Name id)
        {
            UIData uiData;
            // A missing id is logged and returns null, so callers must check the result.
            if (!_values.TryGetValue(id.ToString(), out uiData))
            {
                LogManager.LogError("找不到配置", id);
                return null;
            }

            return uiData;
        }

        // 校验数据
        public void Check()
        {
            foreach (KeyValuePair<string, UIData> kvp in _values)
            {
                // The both-empty case is tested first, so each single test below knows the other
                // half is present. An empty key there implies a non-null Value, whose UIName can
                // be logged.
                if (string.IsNullOrEmpty(kvp.Key) && null == kvp.Value)
                {
                    LogManager.LogError("Null == Key && Null == Value");
                    continue;
                }

                if (string.IsNullOrEmpty(kvp.Key))
                {
                    LogManager.LogError("Null == Key : ", kvp.Value.UIName);
                    continue;
                }

                if (null == kvp.Value)
                {
                    LogManager.LogError("Null == Value : ", kvp.Key);
                    continue;
                }

                // Ordinal comparison is case-sensitive, so a key that differs from UIName only in
                // letter case is still reported.
                if (string.Compare(kvp.Key, kvp.Value.UIName, System.StringComparison.Ordinal) != 0)
                {
                    LogManager.LogError("Key != Value : ", kvp.Key, ", ", kvp.Value.UIName);
                }
            }
        }
    }
}
