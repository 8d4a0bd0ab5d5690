/*
 * Keeps the shell's UI canvases and camera. Init collects each direct child Canvas of the given
 * object into a name-keyed map and gives the scene camera and the UI2DCamera the screen device's
 * camera rect. It also sets each canvas scaler's width-height match from the same device.
 * GetCanvas then looks canvases up by sorting layer name.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.shell
{
    public class UIManager : Singleton<UIManager>
    {
        public readonly Dictionary<string, Canvas> Canvases = new Dictionary<string, Canvas>();

        public Camera UICamera
        {
            get;
            set;
        }

        public ShellLoadingUIView ShellLoadingUiView;
        public ShellMessageBoxUIView ShellMessageBoxUiView;

        public void Init(GameObject uiCanvasGo, ShellLoadingUIView shellLoadingUiView, ShellMessageBoxUIView shellMessageBoxView)
        {
            LogManager.Log(new object[]
					{
						"UI Start Command"
					});
            InitCanvas(uiCanvasGo);
            ShellLoadingUiView = shellLoadingUiView;
            ShellMessageBoxUiView = shellMessageBoxView;
        }

        public Canvas GetCanvas(SortingLayerType sortingLayerType)
        {
            if (!TypeUtils.IsEnumDefined(sortingLayerType))
            {
                return null;
            }
            // The key is the enum member's name, so a canvas is found only if it is named exactly
            // like its sorting layer member.
            var name = sortingLayerType.ToString();
            if (!Canvases.ContainsKey(name))
            {
                LogManager.LogError(new object[]
					    {
						    "Can't find canvas of ",
						    name
					    });
                return null;
            }
            return Canvases[name];
        }

        private void InitCanvas(GameObject uiCanvases)
        {
            try
            {
                if (null == uiCanvases)
                {
                    LogManager.LogError(new object[]
							{
								"UICanvasGo错误"
							});
                    return;
                }
                // Inactive canvases are included; nested ones are skipped below, so only direct
                // children are registered.
                var canvases = uiCanvases.GetComponentsInChildren<Canvas>(true);
                foreach (var item in canvases)
                {
                    if (item.transform.parent != uiCanvases.transform)
                    {
                        continue;
                    }
                    // Dictionary.Add throws on a repeated name, including on a second Init call;
                    // the catch below logs it, and the remaining camera and scaler setup is
                    // skipped.
                    Canvases.Add(item.name, item);
                }
                //UI的摄像头规则
                ShellUnitySDKManager.Instance.SceneCamera.rect = ShellUnitySDKManager.Instance.ScreenDevice.CameraRect;
                // The camera is found by name under the canvas root and given the same rect as the
                // scene camera.
                UICamera = TransformHelper.GetComponentByName<Camera>(uiCanvases.transform, "UI2DCamera");
                UICamera.rect = ShellUnitySDKManager.Instance.ScreenDevice.CameraRect;

                foreach (Canvas i in Canvases.Values)
                {
                    var scaler = i.GetComponent<CanvasScaler>();
                    if (scaler == null)
                    {
                        continue;
                    }
                    scaler.matchWidthOrHeight = ShellUnitySDKManager.Instance.ScreenDevice.MatchWidthOrHeight;
                }
            }
            catch (Exception e)
            {
                LogManager.LogException(new object[]
					{
						e
					});
            }
        }
    }
}
