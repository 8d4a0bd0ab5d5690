using System;

namespace com.bribevex.Common
{
    /// <summary>
    /// 可序列化Vector2二维数组类
    /// </summary>
    [Serializable]
    public class Vector2Serializable2DArray : Serializable2DArray<UnityEngine.Vector2>
    {
    }
}
