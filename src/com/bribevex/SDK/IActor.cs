/*
 * Contract for an actor's data: its model and prefab path and the pool it comes from, the
 * instantiated Transform with its birth position, rotation and scale, helpers such as the
 * ModelHelper and a SplineWalker for path movement, its effects held both as a list and by integer
 * key, and a speed.
 */
using System.Collections.Generic;
using com.bribevex.SDK.Curvy;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 演员的逻辑数据，由ActorController驱动
    /// </summary>
    public interface IActor
    {
        int ModelId { get; }

        string PrefabResourcePath { get; set; }

        PrefabPool PrefabPool { get; set; }

        bool IsInstantiated { get; }

        Transform Transform { get; set; }

        Vector3 BornPosition { get; }

        Quaternion BornRotation { get; }

        Vector3 BornScale { get; }

        RotateInfo TransformRotateInfo { get; }

        ModelHelper ModelHelper { get; set; }

        SplineWalker SplineWalker { get; set; }

        List<GameObject> Effects { get; }

        Dictionary<int, EffectSegment> EffectsWithId { get; }

        float Speed { get; set; }
    }
}
