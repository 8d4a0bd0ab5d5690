/*
 * Holds one sub-scene's runtime state: a read-only map from prefab instance ID to the spawned
 * GameObject, and a replaceable point array.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 一个子场景运行时的数据: 已显示的预设实例(预设实例ID->实例)和点位
    /// </summary>
    public class DynamicSceneConfig
    {
        public readonly Dictionary<int, GameObject> Instances = new Dictionary<int, GameObject>();

        public PointDataSerializable2DArray Points = new PointDataSerializable2DArray();
    }
}
