using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// UI3D坦克物体
    /// </summary>
    public class UI3DTankActor : TankActor
    {
        public Camera Camera { get; private set; }

        public TransformHelper.TransformData UITransformData { get; private set; }

        /// <summary>
        /// 初始化坦克模型
        /// </summary>
        public UI3DTankActor(int modelId, Camera camera, TransformHelper.TransformData uiTransformData, TankActorTuZhuangData tuZhuangData = null, bool isShowFlowLight = false)
            : base(modelId, Vector3.zero, Quaternion.Euler(Vector3.zero), Global.s_DefaultScale, tuZhuangData, isShowFlowLight)
        {
            // The tank starts at the origin with zero rotation and Global.s_DefaultScale, not unit
            // scale; tuZhuangData defaults to null and isShowFlowLight to false before both go to
            // the base constructor.
            Camera = camera;
            UITransformData = uiTransformData;
        }
    }
}
