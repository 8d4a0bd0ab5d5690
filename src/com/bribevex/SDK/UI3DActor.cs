/*
 * Builds an actor from either a model id or a prefab resource path, placing it at the origin with
 * zero rotation and unit scale through the base constructor. It also keeps the camera and UI
 * transform data it is given.
 */
using UnityEngine;

namespace com.bribevex.SDK
{

    /// <summary>
    /// UI3D物体
    /// </summary>
    public class UI3DActor : Actor
    {
        /// <summary>
        /// Set only by the constructors; the private setter keeps code outside this class from
        /// reassigning it.
        /// </summary>
        public Camera Camera { get; private set; }

        public TransformHelper.TransformData UITransformData { get; private set; }

        /// <summary>
        /// 通过 ModelId 初始化UI模型
        /// </summary>
        public UI3DActor(int modelId, Camera camera, TransformHelper.TransformData uiTransformData)
            : base(modelId, Vector3.zero, Quaternion.Euler(Vector3.zero), Vector3.one)
        {
            Camera = camera;
            UITransformData = uiTransformData;
        }

        /// <summary>
        /// 通过 PrefabResourcePath 初始化UI模型
        /// </summary>
        public UI3DActor(string prefabResourcePath, Camera camera, TransformHelper.TransformData uiTransformData)
            : base(prefabResourcePath, Vector3.zero, Quaternion.Euler(Vector3.zero), Vector3.one)
        {
            Camera = camera;
            UITransformData = uiTransformData;
        }
    }
}
