/*
 * Adds the Transform, Camera and saved transform data used to show an actor under the UI camera,
 * plus a settable floor Transform.
 */
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 显示在UI摄像机下的3D演员控制器
    /// </summary>
    public interface IUI3DActorController : IActorController
    {
        Transform Transform { get; }

        Camera Camera { get; }

        TransformHelper.TransformData TransformData { get; }

        Transform UIFloor { get; set; }
    }
}
