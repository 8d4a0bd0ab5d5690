using UnityEngine;

namespace com.bribevex.SDK
{
    public sealed partial class DynamicSceneManager
    {
        //显示动态场景摄像机前的场景摄像机, 隐藏动态场景摄像机时还原
        private Camera _oldSceneCamera;
    }
}
