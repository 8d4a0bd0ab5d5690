/*
 * Takes a blurred screenshot. The helper MonoBehaviour turns blur on for the UI 2D camera, waits
 * until the frame has finished rendering, reads the screen into a texture, turns blur off, and
 * passes the texture to the caller's callback. ScreenUtils.GetScreenShot does the raw capture at
 * the current resolution.
 */
using System;
using System.Collections;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class ScreenMonoBehaviourHelper : MonoBehaviour
    {
        private Action<Texture2D> _setTexture2DAction;
        /// <summary>
        /// Only one callback is stored. A second call before the first capture finishes replaces
        /// it, and both coroutines then report to the newer callback.
        /// </summary>
        public void CalcScreenShotWithBlur(Action<Texture2D> setTexture2DAction)
        {
            _setTexture2DAction = setTexture2DAction;
            StartCoroutine(CalcScreenShotWithBlur());
        }

        private IEnumerator CalcScreenShotWithBlur()
        {
            CameraHelper.MakeBlur(com.bribevex.Common.Singleton<com.bribevex.Context.UI.UIModel>.Instance.UI2DCamera, true);
            yield return new WaitForEndOfFrame();
            // 完成渲染后再截屏(原本想放在渲染前以此少一个yield，但经code跟踪这个与yield的调用位置无影响验证，会导致截的不是模糊化的画面)
            var texture2D = ScreenUtils.GetScreenShot();
            CameraHelper.MakeBlur(com.bribevex.Common.Singleton<com.bribevex.Context.UI.UIModel>.Instance.UI2DCamera, false);
            _setTexture2DAction(texture2D);
        }
    }

    public static class ScreenUtils
    {
        public static Texture2D GetScreenShot()
        {
            // ReadPixels copies from the active render target, so this needs to run after
            // rendering, for example after WaitForEndOfFrame. RGB24 drops alpha.
            Texture2D texture2D = new Texture2D((int)ManagerMediator.ScreenDevice.CurrentResolution.x, (int)ManagerMediator.ScreenDevice.CurrentResolution.y, TextureFormat.RGB24, false);
            texture2D.ReadPixels(new Rect(0, 0, texture2D.width, texture2D.height), 0, 0, false);//读取屏幕的像素信息并存储为纹理数据
            texture2D.Apply();
            return texture2D;
        }
    }
}
