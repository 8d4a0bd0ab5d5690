using System;

namespace com.bribevex.Common
{
    /// <summary>
    /// Non-generic subclass so Unity's serializer can handle the int version.
    /// </summary>
    [Serializable]
    public class IntSerializable2DArray : Serializable2DArray<int>
    {
    }
}
