/*
 * Turns the MotionBlurEffects component that GameObjectHelper.TouchComponent returns for a camera
 * on or off; a null camera is ignored.
 */
using com.bribevex.SDK.Cameras;
using UnityEngine;

namespace com.bribevex.SDK
{
    public static class CameraHelper
    {
        /// <summary>
        /// 开启/关闭相机的模糊效果(截取模糊的屏幕时使用)
        /// </summary>
        public static void MakeBlur(Camera camera, bool isBlur)
        {
            if (null == camera)
            {
                return;
            }

            GameObjectHelper.TouchComponent<MotionBlurEffects>(camera.gameObject).enabled = isBlur;
        }
    }
}
