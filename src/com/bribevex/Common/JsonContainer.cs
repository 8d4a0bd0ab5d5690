/*
 * Abstract generic base whose only state is a list of strings that Unity serializes even though
 * the field is protected.
 */
using UnityEngine;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    [System.Serializable]
    public abstract class JsonContainer<T> : IJsonContainer<T>
    {
        [SerializeField]
        protected List<string> JsonContents = new List<string>();
    }
}
