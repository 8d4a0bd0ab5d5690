/*
 * Holds the UI dynamic effect config as a sorted, serializable map from an effect name string to
 * its data. It supports lookup by effect name and a consistency check. Add keys each entry by the
 * string form of its Id, and Remove and Find convert an effect name the same way, so the keys they
 * build match.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// Concrete closed generic type, so the sorted dictionary of string to effect data can be
    /// declared as a serialized field.
    /// </summary>
    [System.Serializable]
    public class UIDynamicEffectDataSerializableDictionary : QuickSerializableSortedDictionary<string, UIDynamicEffectData>
    {
    }

    [System.Serializable]
    public class UIDynamicEffectConfig : JsonData
    {
        [SerializeField] 
        private UIDynamicEffectDataSerializableDictionary _values = new UIDynamicEffectDataSerializableDictionary();

        public int Count
        {
            get { return _values.Count; }
        }

        public void Add(UIDynamicEffectData value)
        {
            _values.Add(value.Id.ToString(), value);
        }

        public void Remove(UIDynamicEffectName id)
        {
            _values.Remove(id.ToString());
        }
        
        public void Remove(string idString)
        {
            _values.Remove(idString);
        }
        
        /// <summary>
        /// The callback gets each key and value in the dictionary's enumeration order. Returning
        /// false stops the walk, and returning true moves to the next entry.
        /// </summary>
        public void Foreach(System.Func<string,UIDynamicEffectData, bool> doAction)
        {
            foreach (var item in _values)
            {
                if (!doAction.Invoke(item.Key, item.Value))
                {
                    break;
                }
            }
        }

        public UIDynamicEffectData Find(UIDynamicEffectName id)
        {
            UIDynamicEffectData value;
            // A missing name logs an error and returns null, so every caller must check the
            // result.
            if (!_values.TryGetValue(id.ToString(), out value))
            {
                LogManager.LogError("找不到配置", id);
                return null;
            }
            return value;
        }

        /// <summary>
        /// Only logs and never changes entries. It reports entries whose key or value is null or
        /// empty, and keys that differ from the value's name string by ordinal comparison. Each
        /// branch continues the loop, so an entry reports at most one problem.
        /// </summary>
        public void Check()
        {
            foreach (KeyValuePair<string, UIDynamicEffectData> pairs in this._values)
            {
                if (string.IsNullOrEmpty(pairs.Key) && pairs.Value == null)
                {
                    LogManager.LogError("Null == Key && Null == Value");
                    continue;
                }
                if (string.IsNullOrEmpty(pairs.Key))
                {
                    LogManager.LogError("Null == Key : ", pairs.Value.UIDynamicEffectNameString);
                    continue;
                }
                if (pairs.Value == null)
                {
                    LogManager.LogError("Null == Value : ", pairs.Key);
                    continue;
                }
                if (0 != string.Compare(pairs.Key, pairs.Value.UIDynamicEffectNameString, System.StringComparison.Ordinal))
                {
                    LogManager.LogError("Key != Value : ", pairs.Key, ", ", pairs.Value.UIDynamicEffectNameString);
                }
            }
        }
    }
}
