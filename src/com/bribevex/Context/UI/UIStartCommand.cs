/*
 * Runs at UI start-up: it records the context view's transform as the UI root, wires the UI canvas
 * tree into UIModel, then initialises DoTween. InitCanvas registers each Canvas that is a direct
 * child of UICanvasGo under its object name. It looks up further canvases, cameras and UITop
 * children by name, applies the device camera rect and scaler match, and starts loading a prefab
 * whose callback calls RedPckageInit. Its failures are logged inside it, so DoTween is initialised
 * even when canvas setup stops part-way.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
	public class UIStartCommand : Command
	{
		[Inject(strange.extensions.context.api.ContextKeys.CONTEXT_VIEW)]
		public GameObject ContextView { get; set; }

		[Inject]
		public UIModel UIModel { get; set; }

		public override void Execute()
		{
			UIModel.RootTransform = ContextView.transform;

            // 初始化Canvas
            InitCanvas(Singleton<UIModel>.Instance.UICanvasGo);
            TweenBase.InitDoTween();
		}

        private void InitCanvas(GameObject uiCanvases)
        {
            try
            {
                // A missing root logs and returns before any canvas or camera is assigned.
                if (null == uiCanvases)
                {
                    LogManager.LogError("UICanvasGo错误");
                    return;
                }

                // 找到所有的Canvas
                Canvas[] arrayCanvas = uiCanvases.GetComponentsInChildren<Canvas>(true);
                // GetComponentsInChildren(true) also returns inactive and nested canvases; only
                // direct children are registered, under their GameObject names.
                foreach (Canvas canvas in arrayCanvas)
                {
                    if (canvas.transform.parent != uiCanvases.transform)
                        continue;

                    UIModel.Canvases.Add(canvas.name, canvas);
                }

                UIModel.SceneCanvas = TransformHelper.GetComponentByName<Canvas>(uiCanvases.transform, "SceneCanvas");
                UIModel.BattleCanvas = TransformHelper.GetComponentByName<Canvas>(uiCanvases.transform, "BattleCanvas");
                UIModel.SceneBackgroundElementView = Singleton<UIModel>.Instance.SceneCanvas.GetComponentInChildren<SceneBackgroundElementView>(true);

                // The scene camera and the three UI cameras all receive the same CameraRect from
                // ScreenDevice.
                ManagerMediator.SceneCamera.rect = ManagerMediator.ScreenDevice.CameraRect;

                UIModel.UI2DCamera = TransformHelper.GetComponentByName<Camera>(uiCanvases.transform, "UI2DCamera");
                UIModel.UI2DCamera.rect = ManagerMediator.ScreenDevice.CameraRect;
                UIModel.UI2DHighlightCamera = TransformHelper.GetComponentByName<Camera>(uiCanvases.transform, "UI2DHighlightCamera");
                UIModel.UI2DHighlightCamera.rect = ManagerMediator.ScreenDevice.CameraRect;

                UIModel.UI3DCamera = TransformHelper.GetComponentByName<Camera>(uiCanvases.transform, "UI3DCamera");
                UIModel.UI3DCamera.rect = ManagerMediator.ScreenDevice.CameraRect;

                GameObjectHelper.SetActiveSilent(UIModel.UI3DCamera.gameObject, false);
				foreach (Canvas canvas in UIModel.Canvases.Values)
                {

                    CanvasScaler scaler = canvas.GetComponent<CanvasScaler>();

                    // Canvases without a CanvasScaler keep their own settings.
                    if (null != scaler)
                    {
                        scaler.matchWidthOrHeight = ManagerMediator.ScreenDevice.MatchWidthOrHeight;
                    }
                }

                // 屏蔽层
                UIModel.UIMask = TransformHelper.GetComponentByName<Transform>(
                    UIModel.Canvases[SortingLayerType.UITop.ToString()].transform, "UIMask").gameObject;

                // 屏蔽节点
                UIModel.UIBlockRaycast = TransformHelper.GetComponentByName<Transform>(
                    UIModel.Canvases[SortingLayerType.UITop.ToString()].transform, "UIBlockRaycast").gameObject;

                // 等待服务器层
                UIModel.WaitServerResponse = TransformHelper.GetComponentByName<Transform>(
                    UIModel.Canvases[SortingLayerType.UITop.ToString()].transform, "WaitServerResponse").gameObject;

                // Like the three lookups above, these index Canvases by
                // SortingLayerType.UITop.ToString(), so a direct-child canvas must be named
                // exactly after that enum member.
                UIModel.GuangBoColumn = TransformHelper.GetComponentByName<Transform>(
                    UIModel.Canvases[SortingLayerType.UITop.ToString()].transform, "GuangBoColumn").gameObject;
                UIModel.TopNotice = TransformHelper.GetComponentByName<Transform>(
                    UIModel.Canvases[SortingLayerType.UITop.ToString()].transform, "TopNotice").gameObject.TouchAutoInjectUI<TopNoticeElementView>();
                UIModel.UIPrefabRoot = TransformHelper.GetComponentByName<Transform>(uiCanvases.transform, "UIPrefabRoot");

                RInstancePrefabLoader.Load(
                    PathUtils.RedEnvelopeElementViewResourcePath,
                    true,
                    UIModel.Canvases[SortingLayerType.UITop.ToString()].transform,
                    (bool ok, Object go) =>
                    {
                        // On a failed load the callback returns without calling RedPckageInit and
                        // logs nothing.
                        if (!ok)
                        {
                            return;
                        }

                        Singleton<Game.SharpPuzzle.SharpPuzzleModel>.Instance.RedPckageInit();
                    });
            }
            catch (System.Exception ex)
            {
                // Any exception ends InitCanvas at that step. For example, if the UI2DCamera
                // lookup returns null, setting its rect throws, and neither the highlight camera
                // nor the 3D camera is assigned.
                LogManager.LogException(ex);
            }
        }
    }
}
