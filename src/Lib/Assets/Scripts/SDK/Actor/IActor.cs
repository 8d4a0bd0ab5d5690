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
        int ModelId { get; set; }

        string PrefabResourcePath { get; set; }

        PrefabPool PrefabPool { get; set; }

        bool IsInstantiated { get; set; }

        Transform Transform { get; set; }

        Vector3 BornPosition { get; set; }

        Quaternion BornRotation { get; set; }

        Vector3 BornScale { get; set; }

        RotateInfo TransformRotateInfo { get; set; }

        ModelHelper ModelHelper { get; set; }

        SplineWalker SplineWalker { get; set; }

        List<GameObject> Effects { get; set; }

        Dictionary<int, EffectSegment> EffectsWithId { get; set; }

        float Speed { get; set; }
    }
}
