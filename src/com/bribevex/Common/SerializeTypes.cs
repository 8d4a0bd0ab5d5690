/*
 * Declares concrete serializable subclasses that close the generic containers over SpriteId,
 * string, and string-to-Transform pairs.
 */
using System;
using UnityEngine;

namespace com.bribevex.Common
{
    [Serializable]
    public class SpriteIdSerializable2DArray : Serializable2DArray<SpriteId>
    {
    }

    [Serializable]
    public class StringSerializable2DArray : Serializable2DArray<string>
    {
    }

    [Serializable]
    public class TransformPointDataSerializableDictionary : SerializableDictionary<string, Transform>
    {
    }
}
