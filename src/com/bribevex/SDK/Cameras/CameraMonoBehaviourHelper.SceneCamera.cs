using UnityEngine;

namespace com.bribevex.SDK.Cameras
{
    public partial class CameraMonoBehaviourHelper
    {
        /// <summary>
        /// 挂在同一物体上的场景摄像机
        /// </summary>
        public Camera SceneCamera { get; private set; }
    }
}
