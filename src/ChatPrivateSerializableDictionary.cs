using System;
using UnityEngine;
using com.bribevex.Common;

/// <summary>
/// A closed, non-generic subclass lets Unity serialize this long-to-string map.
/// </summary>
[System.Serializable]
public class ChatPrivateSerializableDictionary : SerializableDictionary<long, string>
{
}
