/*
 * Abstract serializable base that adds a typed list, excluded from serialization, beside the
 * string list kept in JsonContainer.
 */
using UnityEngine;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    [System.Serializable]
    public abstract class JsonBaseClassList<T> : JsonContainer<T>
    {
        [System.NonSerialized]
        public List<T> Container = new List<T>();
    }
}
