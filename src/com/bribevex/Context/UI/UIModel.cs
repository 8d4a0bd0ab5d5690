/*
 * Holds the shared UI state for the client as one singleton: the list of active views, the cache
 * of closed views, the canvases, the cameras and the overlay objects. CreateUIView is a coroutine
 * that builds a view and hands its UILoadState to a callback. Views come from the cache when one
 * is present; otherwise a copy of the sorting layer's canvas is made and the configured prefab is
 * loaded into it. Tick forwards the frame delta to the live views and then runs TickCached.
 * TickCached disposes cached views that have expired or that DestroyAllCachedUIViews has marked.
 * GetUI3DActorCamera keeps one cloned 3D camera per UI name until RemoveUI3DActorCamera destroys
 * it.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Wintellect.PowerCollections;

namespace com.bribevex.Context.UI {
    /// <summary>
    /// 管理UI的Model
    /// </summary>
    public class UIModel : Singleton<UIModel> {
        /// <summary>
        /// Vertical spacing between per-UI 3D actor cameras, multiplied by the UI's enum value in
        /// GetUI3DActorCamera.
        /// </summary>
        public const float UI3DActorCameraDistance = 20f;
        public const float ShowWaitTime = 0.1f;
        /// <summary>
        /// -1 means no open is pending, so IsShowWait returns false.
        /// </summary>
        public long OpenUIStartTime;       
        /// <summary>
        /// Kept in open order; GetTopActiveUI treats the last entry as the topmost view.
        /// </summary>
        public readonly List<UILoadState> ActiveUIViews = new List<UILoadState>();
        public readonly List<UIDefine.Name> FullScreenUINames = new List<UIDefine.Name>();
        public readonly Dictionary<UIDefine.Name, List<UIDefine.Name>> PopupUINames = new Dictionary<UIDefine.Name, List<UIDefine.Name>>();        
        public bool IsShowWait {
            get {
                if (OpenUIStartTime == -1) {
                    return false;
                }

                // True once the server time has moved 100 or more units past OpenUIStartTime.
                bool isShow = (ManagerMediator.SystemTimeManager.ServerTime - OpenUIStartTime) >= 100;
                LogManager.LogError(ManagerMediator.SystemTimeManager.ServerTime - OpenUIStartTime);
                return isShow;
            }
        }
        public UILoadState SceneLoadingUILoadState { get; set; }
        public GameObject UICanvasGo { get; set; }
        public Camera UI2DCamera { get; set; }
        public Camera UI2DHighlightCamera { get; set; }
        public Camera UI3DCamera { get; set; }
        public Canvas SceneCanvas { get; set; }
        public Canvas BattleCanvas { get; set; }
        public SceneBackgroundElementView SceneBackgroundElementView { get; set; }
        /// <summary>
        /// The mask, raycast blocker and wait indicator objects can only be set from outside; they
        /// are read through the boolean properties below.
        /// </summary>
        public GameObject UIMask { private get; set; }
        public GameObject UIBlockRaycast { private get; set; }

        public GameObject WaitServerResponse { private get; set; }
        public GameObject GuangBoColumn { get; set; }
        public TopNoticeElementView TopNotice { get; set; }
        public Transform UIPrefabRoot { get; set; }
        /// <summary>
        /// The getter is false while the mask is unassigned, and the setter does nothing in that
        /// case; the same pattern holds for the two properties that follow.
        /// </summary>
        public bool IsUIMaskShow {
            get {
                return (null != UIMask && UIMask.activeInHierarchy);
            }

            set {
                if (null == UIMask) {
                    return;
                }
                GameObjectHelper.SetActiveSilent(UIMask, value);
            }
        }
        public bool UIBlockRaycastShow {
            get {
                return (null != UIBlockRaycast && UIBlockRaycast.activeInHierarchy);
            }
            set {
                if (null == UIBlockRaycast) {
                    return;
                }
                GameObjectHelper.SetActiveSilent(UIBlockRaycast, value);
            }
        }
        public bool IsShowWaitServerResponse {
            get {
                return (null != WaitServerResponse && WaitServerResponse.activeInHierarchy);
            }
            set {
                if (null == WaitServerResponse) {
                    return;
                }
                GameObjectHelper.SetActiveSilent(WaitServerResponse, value);
            }
        }

        /// <summary>
        /// Disposes every cached view's load state and the scene loading state, then empties the
        /// cache, the active list and the popup and full-screen name collections.
        /// </summary>
        public void Clear() {
            foreach (var cachedUIView in CachedUIViewDict.Values) {
                if (null != cachedUIView.UILoadState) {
                    cachedUIView.UILoadState.DoDispose();
                }
            }

            if (null != SceneLoadingUILoadState) {
                SceneLoadingUILoadState.DoDispose();
            }

            SceneLoadingUILoadState = null;
            CachedUIViewDict.Clear();
            ActiveUIViews.Clear();
            PopupUINames.Clear();
            FullScreenUINames.Clear();
        }
        /// <summary>
        /// Canvases are keyed by the enum member's name, so a value outside the enum returns null
        /// before any lookup is made.
        /// </summary>
        public Canvas GetCanvas(SortingLayerType sortingLayerType) {
            if (!TypeUtils.IsEnumDefined(sortingLayerType)) { return null; }

            string key = sortingLayerType.ToString();
            if (!Canvases.ContainsKey(key)) {
                LogManager.LogError("Can't find canvas of ", key);

                return null;
            }

            return Canvases[key];
        }
        public bool IsUIActive(UIDefine.Name id) {
            return (null != GetActiveUI(id));
        }
        public UILoadState GetActiveUILoadState(UIDefine.Name id) {
            // Returns the first active entry whose name matches, or null if there is none.
            return ActiveUIViews.Find((tempUILoadState) => { return (tempUILoadState.UIName == id); });
        }
        public UIView GetActiveUI(UIDefine.Name id) {
            var uiLoadState = GetActiveUILoadState(id);
            if (uiLoadState == null) {
                return null;
            }
            return uiLoadState.UIView;
        }
        /// <summary>
        /// The loop ends on its first pass, so this returns the view of the last entry in
        /// ActiveUIViews, or null when the list is empty.
        /// </summary>
        public UIView GetTopActiveUI() {
            UILoadState uiLoadState = null;
            for (int i = ActiveUIViews.Count - 1; i >= 0; --i) {
                uiLoadState = ActiveUIViews[i];
                break;
            }
            if (uiLoadState == null) {
                return null;
            }
            return uiLoadState.UIView;
        }
        public UIDefine.OpenType GetUIType(UIDefine.Name id) {
            var uiData = ManagerMediator.ConfigManager.UIConfig.Find(id);
            if (uiData == null) {
                // A UI with no config entry is treated as full screen.
                return UIDefine.OpenType.FullScreen;
            }
            return uiData.Type;
        }

        /// <summary>
        /// The scene loading view is ticked before the active views, and cached view expiry is
        /// checked after them on every frame.
        /// </summary>
        public void Tick(float deltaTimeInSecond) {
            if (null != SceneLoadingUILoadState && null != SceneLoadingUILoadState.UIView) {
                SceneLoadingUILoadState.UIView.OnTickSignal.Dispatch(deltaTimeInSecond);
            }
            foreach (var uiLoadState in ActiveUIViews) {
                if (uiLoadState == null || null == uiLoadState.UIView) {
                    continue;
                }
                uiLoadState.UIView.OnTickSignal.Dispatch(deltaTimeInSecond);          
            }

            TickCached();
        }

        /// <summary>
        /// Coroutine; action runs only on success, once with a cached state or once at the end of a
        /// fresh build. On any error path it is never called.
        /// </summary>
        public IEnumerator CreateUIView(UIDefine.Name uiName, Action<UILoadState> action) {
            Singleton<LogManager>.Instance.StartWatch(LogManager.StopWatchType.UI);

            Singleton<LogManager>.Instance.ResetWatch(LogManager.StopWatchType.Monitoring);

            // 如果缓存在缓存池，则直接使用缓存的
            if (CachedUIViewDict.TryGetValue(uiName, out var cachedUIView)) {
                // The entry leaves the cache before it is handed back, so the expiry checks in
                // TickCached cannot dispose a view that is in use again.
                CachedUIViewDict.Remove(uiName);
                action(cachedUIView.UILoadState);
                yield break;
            }

            var uiData = ManagerMediator.DataManager.ConfigManager.UIConfig.Find(uiName);
            if (uiData == null) {
                LogManager.LogError("没有配置", uiName);
                yield break;
            }
            if (!UIDefine.NameDefineDict.TryGetValue(uiName, out var uiDefine)) {
                LogManager.LogError(uiName, "没有定义类型");
                yield break;
            }
            // 得到Canvas
            var canvas = GetCanvas(uiData.SortingLayerType);
            if (null == canvas) {
                LogManager.LogError("找不到UI对应的Canvas");
                yield break;
            }
            // 实例化
            var canvasGo = GameObjectHelper.Instantiate(canvas.gameObject, uiDefine.Value.transform);
            if (null == canvasGo) {
                LogManager.LogError(uiName, "无法得到Canvas");
                yield break;
            }
            // The children are gathered first and then destroyed, so the transform is not changed
            // while it is being enumerated; only the bare canvas stays as the prefab's parent.
            var childGos = new List<Transform>();
            foreach (Transform childTransform in canvasGo.transform) {
                childGos.Add(childTransform);
            }
            for (int i = 0; i < childGos.Count; ++i) {
                GameObjectHelper.DestroyImmediate(childGos[i].gameObject);
            }


            var loader = RInstancePrefabLoader.Load(uiData.PrefabPath, false, canvasGo.transform);
            if (null == loader) {
                LogManager.LogError("Can not load ui ",uiName," of ", uiData.PrefabPath);

                yield break;
            }
            var uiLoadState = new UILoadState {
                UIName = uiName,
                UIData = uiData,
                UIResourceLoader = loader,
            };
            // Waits for the prefab loader to finish before the instance is checked.
            yield return loader.WaitForCompleteAsync();

            if (!loader.IsSuccess) {
                LogManager.LogError("无法加载预设", uiData.PrefabPath);
                yield break;
            }
            // 隐藏自己
            loader.InstanceAsset.SetActive(false);
            // 为所有子物体改变layer
            GameObjectHelper.SetLayer(loader.InstanceAsset, canvasGo.layer);
            // uiDefine.Key is the component type; if the added component is not a UIView, the cast
            // yields null and the build stops.
            var uiView = loader.InstanceAsset.AddComponent(uiDefine.Key) as UIView;
            if (null == uiView) {
                LogManager.LogError("Can not get uiView of ui ", uiName, " of ", uiData.PrefabPath);
                yield break;
            }
            uiLoadState.UIView = uiView;
            uiView.UILoadState = uiLoadState;
            uiView.UIData = uiData;
            uiView.SortingLayerType = uiData.SortingLayerType;
            uiView.UIName = uiName;
            uiView.Canvas = canvasGo.GetComponent<Canvas>();
            var quitTf = uiView.RectTransform.transform.Find("Quit");
            // The notch inset is applied only when the view has no "Quit" child, or has one that
            // carries a Button.
            if (quitTf == null || quitTf.GetComponent<Button>() != null)
            {
                // The inset also requires a notched screen and neither anchor at exactly (0.5,
                // 0.5), so centred panels keep their offsets.
                if (ManagerMediator.ScreenDevice.IsNotchInScreen && uiView.RectTransform.anchorMax != Vector2.one * 0.5f && uiView.RectTransform.anchorMin != Vector2.one * 0.5f)
                {
                    var sceenEdge = ManagerMediator.ConfigManager.ClientConfig.LiuHaiScreenEdgeDistance;
                    if (ManagerMediator.ScreenDevice.IsLandscape)
                    {
                        // Landscape insets left and right; with an edge of 40 this gives offsetMin
                        // (40, 0) and offsetMax (-40, 0), 40 units in from each side.
                        uiView.RectTransform.offsetMax = new Vector2(-sceenEdge, 0f);
                        uiView.RectTransform.offsetMin = new Vector2(sceenEdge, 0f);
                    }
                    else
                    {
                        // Portrait insets the bottom and top by the same distance instead.
                        uiView.RectTransform.offsetMax = new Vector2(0, -sceenEdge);
                        uiView.RectTransform.offsetMin = new Vector2(0, sceenEdge);
                    }
                }

            }

            Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.UI, "instantiate:" + uiName);
            Singleton<LogManager>.Instance.StartWatch(LogManager.StopWatchType.Monitoring);
            // Injection runs after all view fields are set and before the caller gets the state.
            Singleton<AutoUIInjectFactory>.Instance.GetUIInject(uiView);
            Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.Monitoring, "GetUIInject:" + uiName);
            Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.UI, "CreateUIView:" + uiName);

            Singleton<LogManager>.Instance.AddatlasObjList(loader.InstanceAsset, uiName);

            action(uiLoadState);

        }

        /// <summary>
        /// Returns the existing camera for this UI if there is one; otherwise it clones UI3DCamera
        /// and registers the clone.
        /// </summary>
        public Camera GetUI3DActorCamera(UIDefine.Name id) {
            var uiData = ManagerMediator.DataManager.ConfigManager.UIConfig.Find(id);
            if (null == uiData) {
                LogManager.LogError("没有配置", id);
                return null;
            }
            {
                Camera ui3dActorCamera;
                if (UI3DActorCameras.TryGetValue(id, out ui3dActorCamera)) {
                    return ui3dActorCamera;
                }
            }
            // Each UI's camera is placed (int)id * 20 units above the base 3D camera, so actors
            // for different UIs do not overlap; for example, id 3 puts it 60 units higher.
            var camera = GameObjectHelper.Instantiate(
                UI3DCamera.gameObject,
                null,
                UI3DCamera.transform.position + Vector3.up * (int)id * UI3DActorCameraDistance,
                UI3DCamera.transform.rotation).GetComponent<Camera>();
            if (null == camera) {
                LogManager.LogError("不能创建UI3DActor的摄像机", id);
                return null;
            }
            camera.name += id;
            // 得到UI3DActor的RenderTexture
            RSimpleResourceLoader<RRenderTextureLoader, RenderTexture>.Load(PathUtils.UI3DActorRenderTextureResourcePath, (isOk, renderTexture) => {
                if (!isOk || null == renderTexture) {
                    LogManager.LogError("无法加载", PathUtils.UI3DActorRenderTextureResourcePath);
                    return;
                }
                camera.targetTexture = UnityEngine.Object.Instantiate(renderTexture);
                var activeUI = GetActiveUI(id);
                // The light prefab path comes from the active view, so nothing is loaded if the UI
                // is not active when the callback runs.
                if (activeUI == null) { LogManager.LogError(id, " don`t actiove!"); return; }
                RInstancePrefabLoader.Load(activeUI.GetLightPath(), true, camera.transform);
            }, false);

            // Registered before the texture callback is needed, so a repeat call for the same id
            // returns this camera rather than making a second one.
            UI3DActorCameras.Add(id, camera);

            // 设置成这个角色独有的
            camera.fieldOfView = (int)uiData.UI3DCameraFieldOfView;
            GameObjectHelper.SetActiveSilent(camera.gameObject, true);

            return camera;
        }

        public void RemoveUI3DActorCamera(UIDefine.Name id) {
            Camera ui3dActorCamera;
            if (!UI3DActorCameras.TryGetValue(id, out ui3dActorCamera)) {
                return;
            }
            // The target is cleared before its texture is destroyed, so the camera never holds a
            // destroyed texture.
            var renderTexture = ui3dActorCamera.targetTexture;
            ui3dActorCamera.targetTexture = null;
            if (null != renderTexture) {
                UnityEngine.Object.DestroyImmediate(renderTexture);
            }
            GameObjectHelper.Destroy(ui3dActorCamera.gameObject);
            UI3DActorCameras.Remove(id);
        }

        /// <summary>
        /// Creates an empty ShowParam on first request and returns that same instance on every
        /// later call for the id.
        /// </summary>
        public UIView.ShowParam GetStateKeepParam(UIDefine.Name id) {
            {
                UIView.ShowParam showParam;
                if (_stateKeepParams.TryGetValue(id, out showParam)) {
                    return showParam;
                }
            }
            var newShowParam = new UIView.ShowParam(null);
            _stateKeepParams.Add(id, newShowParam);
            return newShowParam;
        }

        /// <summary>
        /// Rebuilds the destroy set from entries with no load state or view and from views flagged
        /// to recycle on scene change, then runs TickCached at once to dispose them.
        /// </summary>
        public void DestroyAllCachedUIViews() {

            NextCheckDestroyedCachedUIViews.Clear();
            foreach (var cachedViewKeyValue in CachedUIViewDict) {
                if(null == cachedViewKeyValue.Value.UILoadState || null == cachedViewKeyValue.Value.UILoadState.UIView){
                    NextCheckDestroyedCachedUIViews.Add(cachedViewKeyValue.Key);
                    continue;
                }
                // 如果可以立即回收，则添加进回收写队列
                if (cachedViewKeyValue.Value.UILoadState.UIView.UIData.IsRecyleImmediatelyOnChangeScene) {
                    NextCheckDestroyedCachedUIViews.Add(cachedViewKeyValue.Key);
                    continue;
                }
            }
            TickCached();

        }
        /// <summary>
        /// At most once per 10 seconds of run time, every expired cached entry is added to the
        /// destroy set. All names in the set are then disposed and removed from the cache.
        /// </summary>
        private void TickCached() {
            float currentTimeInSeconds = ManagerMediator.SystemTimeManager.GetCurrentRunTimeBySeconds();
            // 如果检查间隔时间，则加入下一次检查队列
            if (currentTimeInSeconds - _lastCheckCachedUIViewTimeInSeconds >= _checkCachedUIViewIntervalInSeconds) {
                foreach (var cachedViewKeyValue in CachedUIViewDict) {
                    // An entry with no load state counts as expired; otherwise it expires once the
                    // current run time reaches DestroyTimeInSeconds.
                    if (null == cachedViewKeyValue.Value.UILoadState || cachedViewKeyValue.Value.DestroyTimeInSeconds <= currentTimeInSeconds) {
                        NextCheckDestroyedCachedUIViews.Add(cachedViewKeyValue.Key);
                    }
                }
                _lastCheckCachedUIViewTimeInSeconds = currentTimeInSeconds;
            }
            // 无须销毁的直接跳过，否则进行销毁
            

            int countNextCheckDestroyedCachedUIViews = (null == NextCheckDestroyedCachedUIViews) ? 0 : NextCheckDestroyedCachedUIViews.Count;
            foreach (var destroyName in NextCheckDestroyedCachedUIViews) {
                if (CachedUIViewDict.TryGetValue(destroyName, out var cachedUIView)) {
                    if (null != cachedUIView.UILoadState) {
                        cachedUIView.UILoadState.DoDispose();
                    }
                    CachedUIViewDict.Remove(destroyName);
                }
            }
            // The set is cleared only when it held names at the start of the loop; names not in
            // the cache were skipped above.
            if (countNextCheckDestroyedCachedUIViews <= 0) {
                return;
            }
            NextCheckDestroyedCachedUIViews.Clear();
        }
      

        /// <summary>
        /// Releases sprites and fonts under the transform through their loaders.
        /// </summary>
        public static void ReleaseUIResource(Transform transform) {
            RSpriteLoader.ReleaseAllSprites(transform);
            RFontLoader.ReleaseAllFonts(transform);
        }
        /// <summary>
        /// Loads the prefab under the parent and returns the UI component that auto-injection gives
        /// for T; a failed cast is logged and null is returned.
        /// </summary>
        public T InitUIView<T>(string path, Transform parentTransform) where T : class {
            var tInstance = RInstancePrefabLoader.Load(path, true, parentTransform).InstanceAsset.TouchAutoInjectUI(typeof(T)) as T;
            if (null == tInstance) {
                LogManager.LogError(typeof(T), " == null  path: ",path);
            }
            return tInstance;
        }

        #region cached ui
        /// <summary>
        /// A closed view waiting for reuse; DestroyTimeInSeconds is compared with run time in
        /// seconds.
        /// </summary>
        public struct CachedUIView {
            public float DestroyTimeInSeconds;
            public UILoadState UILoadState;
        }

        private float _lastCheckCachedUIViewTimeInSeconds;
        private const float _checkCachedUIViewIntervalInSeconds = 10;
        /// <summary>
        /// CreateUIView consumes entries from this map; TickCached, DestroyAllCachedUIViews and
        /// Clear dispose them.
        /// </summary>
        public readonly Dictionary<UIDefine.Name, CachedUIView> CachedUIViewDict = new Dictionary<UIDefine.Name, CachedUIView>();
        /// <summary>
        /// Names to dispose on the next TickCached pass; the set type keeps each name only once.
        /// </summary>
        public Set<UIDefine.Name> NextCheckDestroyedCachedUIViews = new Set<UIDefine.Name>();

        #endregion
        public readonly Dictionary<UIDefine.Name, Camera> UI3DActorCameras = new Dictionary<UIDefine.Name, Camera>();
        public SceneTankActorController SceneTankActorController;
        public Transform RootTransform;
        /// <summary>
        /// Keyed by SortingLayerType names, as GetCanvas expects.
        /// </summary>
        public readonly Dictionary<string, Canvas> Canvases = new Dictionary<string, Canvas>();
        private readonly Dictionary<UIDefine.Name, UIView.ShowParam> _stateKeepParams = new Dictionary<UIDefine.Name, UIView.ShowParam>();
    }
}
