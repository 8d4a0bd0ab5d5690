/*
 * Implements the base Unity view component that the UI layer shows, hides, caches and destroys.
 * Show can move a pop-up onto a sorting-layer canvas one above the nearest usable view beneath it.
 * It then runs the InitAfterShow/AfterInitAfterShow hooks (left to StartView while StartView
 * hasn't run), plays show tweens and can schedule an auto-close. Hide stops ticking and actor
 * tweens and schedules the reverse tweens and canvas deactivation under the same per-view
 * "DelayClose" task group. It then hands the view to UIModel's cache through RecycleUIView. Tween
 * groups among the children are bucketed by UIActorGroupType, and a 3D actor can be rendered into
 * a RawImage that subclasses supply through GetActorShow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.bribevex.Common;
using com.bribevex.Context.Game;
using com.bribevex.Context.Game.GuangBo;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.bribevex.Context
{
    namespace UI
    {
        /// <summary>
        /// Subclasses override InitAfterShow, AfterInitAfterShow, UpdateView, OnHide and
        /// GetActorShow; overrides of InitAfterShow need to call the base version, because that is
        /// what subscribes UpdateView to OnTickSignal.
        /// </summary>
        public class UIView : UIViewBase,IAutoInjectUI
        {

            /// <summary>
            /// Backing field for Canvas; DestroyUI destroys its game object and sets it to null.
            /// </summary>
            private UnityEngine.Canvas _canvas;
            public UILoadState UILoadState { get; set; }
            public UIConfig.UIData UIData { get; set; }
            public UIDefine.Name UIName { get; set; }
            public bool IsActive { get; set; }
            public Common.SortingLayerType SortingLayerType { get; set; }
            public readonly ClickSignal OnClickSignal = new ClickSignal();
            /// <summary>
            /// Hides the base member with this component's own transform.
            /// </summary>
            public new Transform Transform => transform;

            public UnityEngine.Canvas Canvas
            {
                get { return _canvas; }
                // The value must not be null, because the setter reads its transform; assigning
                // also re-parents this view under the new canvas.
                set
                {
                    _canvas = value;
                    transform.SetParentSilent(_canvas.transform, false);
                }
            }

            /// <summary>
            /// 是否处于事件传递状态
            /// </summary>
            public bool IsBlocksRaycasts
            {
                // Getter and setter both reach the CanvasGroup through TouchComponent; Show sets
                // this true and Hide sets it false, so a hiding view stops taking input before its
                // tweens end.
                get { return gameObject.TouchComponent<CanvasGroup>().blocksRaycasts; }
                set { gameObject.TouchComponent<CanvasGroup>().blocksRaycasts = value; }
            }

            /// <summary>
            /// 是否可见
            /// </summary>
            public bool IsVisible
            {
                // Write-only: true maps to alpha 1 and false to alpha 0, leaving raycast blocking
                // and the active state unchanged.
                set { gameObject.TouchComponent<CanvasGroup>().alpha = value ? 1 : 0; }
            }

            private RectTransform _rectTransform;

            /// <summary>
            /// Looked up on first access and cached afterwards.
            /// </summary>
            public RectTransform RectTransform => _rectTransform ??= GetComponent<RectTransform>();

            public readonly TickSignal OnTickSignal = new TickSignal();
            /// <summary>
            /// Wraps the object array passed to Show; every Show replaces ShowParams with a fresh
            /// instance.
            /// </summary>
            public class ShowParam
            {
                private readonly List<object> _params;

                public ShowParam(object[] param)
                {
                    // A null array gives an empty list, so GetParam returns its default for any
                    // index.
                    if (param == null)
                    {
                        _params = new List<object>();
                        return;
                    }

                    _params = param.ToList();
                }

                public bool IsTargetType<T>(int index)
                {
                    // Indexes without a range check, so callers must pass an index from 0 up to
                    // count minus one; a null entry never matches T here.
                    return _params[index] is T;
                }

                public T GetParam<T>(int index, T defaultValue)
                {
                    // Out-of-range indexes, negative ones included, fall back to defaultValue; in
                    // range the entry is cast to T, so a type mismatch throws instead of falling
                    // back. Example: with params {5, "a"}, GetParam<int>(0) is 5 and
                    // GetParam<int>(7, -1) is -1.
                    if (index >= 0 && index < _params.Count)
                    {
                        return (T) _params[index];
                    }

                    return defaultValue;
                }

                public T GetParam<T>(int index = 0)
                {
                    return GetParam(index, default(T));
                }

                public void SetParam<T>(int index, T value)
                {
                    // Negative indexes are ignored.
                    if (index < 0)
                    {
                        return;
                    }

                    // In range, the existing entry is overwritten.
                    if (index < _params.Count)
                    {
                        _params[index] = value;
                        return;
                    }

                    // Past the end, the list is grown to index + 1 entries through Resize, given a
                    // factory that yields value.
                    _params.Resize(index + 1, () => value);
                }
            }

            public ShowParam ShowParams { get; private set; }

            /// <summary>
            /// Set from Show's isBackOpen argument on every Show.
            /// </summary>
            public bool IsBackOpen { get; private set; }

            /// <summary>
            /// Returns false for the seven listed views and true for every other name.
            /// </summary>
            public static bool CanBackOpenTo(UIDefine.Name uiName)
            {
                switch (uiName)
                {
                    default:
                        return true;
                    case UIDefine.Name.ChatView:
                    case UIDefine.Name.AddFriendView:
                    case UIDefine.Name.BagView:
                    case UIDefine.Name.NotificationView:
                    case UIDefine.Name.ListFriendView:
                    case UIDefine.Name.TipsListView:
                    case UIDefine.Name.GwView:    
                        return false;
                }
            }
            
            /// <summary>
            /// Read from UIModel by this view's UIName on every access, not cached.
            /// </summary>
            public ShowParam StateKeepParam => Singleton<UIModel>.Instance.GetStateKeepParam(UIName);
            public IUIDynamicEffectController BeginnerGuideView { get; set; }

            /// <summary>
            /// Subclasses that display a 3D actor must override this to return their RawImage. The
            /// base version returns null, which makes InitUIActor, HideActor and ShowUI3DActorAsync
            /// skip the image. It also logs an error when an actor other than a
            /// SceneTankActorController is present.
            /// </summary>
            protected virtual RawImage GetActorShow()
            {
                if (null != ActorController && !(ActorController is SceneTankActorController))
                {
                    LogManager.LogError("需要重写RawImage GetActorShow()");
                }

                return null;
            }

            public virtual string GetLightPath()
            {
                return PathUtils.UI3DLightResourcePath;
            }

            public RenderTexture UI3DRenderTexture
            {
                get
                {
                    // Null when UIModel has no actor camera for this UIName.
                    var camera = Singleton<UIModel>.Instance.GetUI3DActorCamera(UIName);
                    return null != camera ? camera.targetTexture : null;
                }
            }

            
            /// <summary>
            /// Only gates an extra timing log line in Show.
            /// </summary>
            protected virtual bool IsShowCurrencyItems => true;
            
            /// <summary>
            /// Runs after injection: it collects tween groups, marks the view as started so later
            /// Show calls run the init hooks themselves, then runs the hooks here. A hook exception
            /// is logged and not rethrown, so setup may be partial.
            /// </summary>
            [PostConstruct]
            public virtual void StartView()
            {
                RefreshUIActorGroup();
                _isViewStartedEver = true;
                try
                {
                    LogManager.Instance.StartWatch(LogManager.StopWatchType.UI);
                    InitAfterShow();
                    AfterInitAfterShow();
                    LogManager.Instance.PrintWatch(LogManager.StopWatchType.UI, $"InitAfterShow:{UIName}");
                }
                catch (Exception exception)
                {
                    LogManager.LogException(exception);
                }
            }

            public void DestroyUI()
            {
                // Zeroes the extra cache time that each Show adds, then releases both loaders and
                // destroys the canvas object.
                UIData.ExtraCacheTime = 0;

                AbstractResourceLoader.Release(ref _currencyTiaoLoader);
                AbstractResourceLoader.Release(ref UILoadState.UIResourceLoader);
                if (null != _canvas)
                {
                    _canvas.gameObject.DestroyImmediate();
                    _canvas = null;
                }
            }

            public void RecycleUIView()
            {
                // The scene-loading view is never cached.
                if (UIDefine.Name.SceneLoading == UIName)
                {
                    return;
                }

                // A name can be cached only once; recycling a name already in the cache is logged
                // and dropped.
                if (Singleton<UIModel>.Instance.CachedUIViewDict.ContainsKey(UIName))
                {
                    LogManager.LogError("不能回收已经缓存的UI", UIName);
                    return;
                }

                // Expiry is the current run time in seconds, plus the CacheType enum value taken
                // as seconds, plus ExtraCacheTime. Example: at 100 s with (int)CacheType 60 and a
                // view shown twice (ExtraCacheTime 60), the entry expires at 220 s.
                var cachedUiView = new UIModel.CachedUIView
                {
                    UILoadState = UILoadState,
                    DestroyTimeInSeconds = ManagerMediator.SystemTimeManager.GetCurrentRunTimeBySeconds() +
                                           (int) UIData.CacheType +
                                           UIData.ExtraCacheTime,
                };

                Singleton<UIModel>.Instance.CachedUIViewDict.Add(UIName, cachedUiView);

                // Only Cache0 views are queued for the next destroyed-cache check, and each name
                // is queued at most once.
                if (UIData.CacheType != UIConfig.CacheType.Cache0)
                {
                    return;
                }

                if (Singleton<UIModel>.Instance.NextCheckDestroyedCachedUIViews.Contains(UIName))
                {
                    return;
                }

                Singleton<UIModel>.Instance.NextCheckDestroyedCachedUIViews.Add(UIName);
            }

            /// <summary>
            /// Set by StartView; Show reads it to decide whether Show runs the init hooks itself.
            /// </summary>
            private bool _isViewStartedEver;

            /// <summary>
            /// Moves a pop-up onto the sorting layer just above the nearest earlier active view
            /// with a usable layer. Example: if that view's canvas is on layer 2 and this one is on
            /// layer 1, the view moves to a copy of layer 3's canvas; if this one is already on 3,
            /// only AutoReset runs. The new layer can also be lower than the current one.
            /// </summary>
            private void RefreshSortingLayerType()
            {
                var sortingLayerType =
                    Canvas.sortingLayerName.ToEnum(TypeUtils.GetEnumInvalid<Common.SortingLayerType>());
                var newLayerType = sortingLayerType;

                // Non-pop-ups, canvases whose layer falls outside 0 to Count, and a lone active
                // view keep their canvas.
                if (UIDefine.OpenType.PopUp != UIData.Type ||
                    newLayerType < 0 || newLayerType >= Common.SortingLayerType.Count ||
                    Singleton<UIModel>.Instance.ActiveUIViews.Count <= 1)
                {
                    return;
                }


                // Walks backward from the second-to-last active entry, skipping the last one. It
                // stops at the first canvas whose layer and the layer above it are both defined
                // and in range.
                for (var i = Singleton<UIModel>.Instance.ActiveUIViews.Count - 2; i >= 0; i--)
                {
                    var uiLoadStateTemp = Singleton<UIModel>.Instance.ActiveUIViews[i];
                    if (null == uiLoadStateTemp || null == uiLoadStateTemp.UIView ||
                        null == uiLoadStateTemp.UIView.Canvas)
                    {
                        continue;
                    }

                    var enumCompareTo =
                        uiLoadStateTemp.UIView.Canvas.sortingLayerName.ToEnum(TypeUtils
                            .GetEnumInvalid<Common.SortingLayerType>());
                    if (!TypeUtils.IsEnumDefined(enumCompareTo) ||
                        !TypeUtils.IsEnumDefined(enumCompareTo + 1) ||
                        enumCompareTo < 0 || enumCompareTo >= Common.SortingLayerType.Count)
                    {
                        continue;
                    }

                    newLayerType = enumCompareTo + 1;
                    break;
                }

                // If no view qualified, or the target is the current layer, the canvas is kept and
                // only sorting is reset.
                if (newLayerType == sortingLayerType)
                {
                    gameObject.TouchComponent<AutoSetSortingLayerComponent>().AutoReset();
                    return;
                }


                // UIModel's canvas for the target layer serves as a template; a copy is made under
                // the current canvas's parent.
                var parentCanvas = Singleton<UIModel>.Instance.GetCanvas(newLayerType);
                if (null == parentCanvas)
                {
                    LogManager.LogError($"找不到UI对应的Canvas");
                    return;
                }

                var otherUI =
                    GameObjectHelper.Instantiate(parentCanvas.gameObject, Canvas.transform.parent);
                if (null == otherUI)
                {
                    LogManager.LogError(UIName, "无法得到Canvas:", newLayerType);
                    return;
                }
                // The view is moved to the copy before the old canvas is destroyed; the Canvas
                // setter then re-parents it to the same transform again.
                transform.SetParentSilent(otherUI.transform, false);
                Canvas.gameObject.Destroy();
                Canvas = otherUI.GetComponent<Canvas>();
                gameObject.TouchComponent<AutoSetSortingLayerComponent>().AutoReset();
            }


            /// <summary>
            /// Order matters: show parameters and IsBackOpen are set before the init hooks read
            /// them, and the canvas is re-layered and activated before hooks and tweens run.
            /// </summary>
            public void Show(bool isPlayTween = true, object[] showParams = null, bool isBackOpen = false)
            {
                LogManager.Instance.StartWatch(LogManager.StopWatchType.UI);

                // While StartView hasn't run, the hooks are left to it, so they are not run twice
                // for the same showing.
                bool isViewStartedEver = _isViewStartedEver;
                ShowParams = new ShowParam(showParams);
                IsBackOpen = isBackOpen;
                RefreshSortingLayerType();
                Canvas.gameObject.SetActiveSilent(true);
                transform.gameObject.SetActiveSilent(true);
                IsBlocksRaycasts = true;

                IsActive = true;
                if (isViewStartedEver)
                {
                    // Hook exceptions are logged and swallowed, so the rest of Show still runs.
                    try
                    {
                        InitAfterShow();
                        LogManager.Instance.PrintWatch(LogManager.StopWatchType.UI, $"UIView InitAfterShow {UIName}");
                        AfterInitAfterShow();
                        LogManager.Instance.PrintWatch(LogManager.StopWatchType.UI, $"UIView AfterInitAfterShow:{UIName}");
                        if (IsShowCurrencyItems)
                        {
                            LogManager.Instance.PrintWatch(LogManager.StopWatchType.UI, $"UIView ShowCurrencyItems {UIName}");
                        }
                    }
                    catch (Exception exception)
                    {
                        LogManager.LogException(exception);
                    }
                }


                if (isPlayTween)
                {
                    // Show tweens, including those on inactive children, are collected once and
                    // reused; each has OnStop cleared before it plays, so a callback set by an
                    // earlier caller is dropped.
                    _uiShowTweens = _uiShowTweens ?? transform.GetComponentsInChildren<UIShowTween>(true);
                    if (null != _uiShowTweens)
                    {
                        foreach (var uiShowTween in _uiShowTweens)
                        {
                            uiShowTween.OnStop = null;
                            uiShowTween.PerformActing();
                        }
                    }
                }

                // Stops this view's DelayClose group, the same key Hide uses for its delayed
                // deactivation. Then, if AutoHideTime is positive, it schedules a close signal for
                // this view under that key after AutoHideTime.
                ManagerMediator.TaskQueueManager.StopGroup(StringUtils.LinkText(UIName.ToString(), "DelayClose"));
                if (UIData.AutoHideTime > 0)
                {
                    ManagerMediator.TaskQueueManager.DelayAction(() =>
                    {
                        Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
                    }, UIData.AutoHideTime, StringUtils.LinkText(UIName.ToString(), "DelayClose"));
                }

                InitUIActor();


                LogManager.Instance.PrintWatch(LogManager.StopWatchType.UI, "show" + UIName);

                Singleton<GuangBoModel>.Instance.PlayGuangBo();


                // Each Show lengthens how long a recycled view stays cached by 30 s, and DestroyUI
                // resets it. Example: three shows give 90 extra seconds.
                UIData.ExtraCacheTime += 30;
                // Clears UIModel's pending-open start time and its wait-for-server flag once the
                // view is up.
                UIModel.Instance.OpenUIStartTime = -1;
                UIModel.Instance.IsShowWaitServerResponse = false;
            }



            /// <summary>
            /// Serializable bucket of tween groups for one UIActorGroupType.
            /// </summary>
            [Serializable]
            public class UIActorGroupList
            {
                public List<SDK.TweenGroup> UIActorGroups = new List<SDK.TweenGroup>();

                public void Clear()
                {
                    UIActorGroups.Clear();
                }
            }

            /// <summary>
            /// 需要动态效果的盒子列表
            /// </summary>
            [NonSerialized] public List<UIActorGroupList> UIActorGroups;


            /// <summary>
            /// 需要动态效果的盒子播放
            /// </summary>
            public void PerformUIActorGroup(UIActorGroupType uiActorGroupType = UIActorGroupType.Default, bool isReverse = false)
            {
                // Does nothing when the list hasn't been built, the type is out of range, or its
                // bucket is still null; null and disabled groups are skipped.
                if (null == UIActorGroups || uiActorGroupType < 0 || (int) uiActorGroupType >= UIActorGroups.Count ||
                    null == UIActorGroups[(int) uiActorGroupType] ||
                    null == UIActorGroups[(int) uiActorGroupType].UIActorGroups)
                {
                    return;
                }

                foreach (var tweenGroup in UIActorGroups[(int) uiActorGroupType].UIActorGroups)
                {
                    if (null == tweenGroup || !tweenGroup.enabled)
                    {
                        continue;
                    }

                    tweenGroup.Play(isReverse);
                }
            }


            /// <summary>
            /// 需要动态效果的盒子暂停
            /// </summary>
            public void StopPerformUIActorGroup(UIActorGroupType uiActorGroupType = UIActorGroupType.Default)
            {
                // Same guards as PerformUIActorGroup; Hide calls this for the Default type only.
                if (null == UIActorGroups || uiActorGroupType < 0 || (int) uiActorGroupType >= UIActorGroups.Count ||
                    null == UIActorGroups[(int) uiActorGroupType] ||
                    null == UIActorGroups[(int) uiActorGroupType].UIActorGroups)
                {
                    return;
                }

                foreach (var tweenGroup in UIActorGroups[(int) uiActorGroupType].UIActorGroups)
                {
                    if (null == tweenGroup || !tweenGroup.enabled)
                    {
                        continue;
                    }

                    tweenGroup.StopPlay();
                }
            }

            /// <summary>
            /// 读取动态效果的时间
            /// </summary>
            public float GetUIActorGroupTime(UIActorGroupType uiActorGroupType = UIActorGroupType.Default)
            {
                // Returns the longest TimeInSeconds, not the sum, and counts disabled groups too.
                // Example: groups of 0.3 s and 0.5 s give 0.5 s; a missing bucket gives 0.
                if (null == UIActorGroups || uiActorGroupType < 0 || (int) uiActorGroupType >= UIActorGroups.Count ||
                    null == UIActorGroups[(int) uiActorGroupType] ||
                    null == UIActorGroups[(int) uiActorGroupType].UIActorGroups)
                {
                    return 0;
                }

                var totalTime = 0f;
                foreach (var tweenGroup in UIActorGroups[(int) uiActorGroupType].UIActorGroups)
                {
                    if (null == tweenGroup)
                    {
                        continue;
                    }

                    totalTime = Math.Max(totalTime, tweenGroup.TimeInSeconds);
                }

                return totalTime;
            }

            public void OnClick(GameObject go, PointerEventData eventData)
            {
                // The dispatched value is null when the clicked object has no
                // EventTriggerListener.
                OnClickSignal.Dispatch(go.GetComponent<EventTriggerListener>());
            }


            /// <summary>
            /// UIView显示是否显示货币
            /// </summary>
            /// <returns></returns>
            protected virtual bool NeedShowCurrencyTiaoInUIView()
            {
                return true;
            }

            protected virtual void InitAfterShow()
            {
                // Runs on every showing; clearing first keeps UpdateView subscribed exactly once
                // across repeated shows, and Hide clears the listeners again.
                OnTickSignal.RemoveAllListeners();
                OnTickSignal.AddListener(UpdateView);
            }

            protected virtual void AfterInitAfterShow()
            {
            }

            protected virtual void UpdateView(float deltaTimeInSecond)
            {
            }

            /// <summary>
            /// Released in DestroyUI.
            /// </summary>
            private RInstancePrefabLoader _currencyTiaoLoader;
            /// <summary>
            /// Collected lazily in Show and Hide and then kept, so tweens added to children later
            /// are not picked up.
            /// </summary>
            [NonSerialized] private UIShowTween[] _uiShowTweens;
            [NonSerialized] private UIHideTween[] _uiHideTweens;

            /// <summary>
            /// Input and per-tick updates stop at once, while canvas deactivation and
            /// completeAction wait for the delayed callback. IsActive is cleared immediately, and
            /// the view is recycled before the tweens end.
            /// </summary>
            public void Hide(bool isPlayTween = true, UnityEngine.Events.UnityAction completeAction = null)
            {
                OnTickSignal.RemoveAllListeners();
                OnHide();
                StopPerformUIActorGroup();
                IsBlocksRaycasts = false;

                _uiHideTweens = _uiHideTweens ?? transform.GetComponentsInChildren<UIHideTween>(true);
                // Stops this view's DelayClose group, which also holds any auto-close set by Show,
                // before scheduling under the same key.
                ManagerMediator.TaskQueueManager.StopGroup(StringUtils.LinkText(UIName.ToString(), "DelayClose"));
                // The delay is only the first hide tween's TotalTime, floored at 0; the other
                // tweens' lengths are not considered. Example: a first tween of 0.4 s gives 0.4 s,
                // and isPlayTween false gives 0.
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                    {
                        // With tweens disabled or none found, the first callback does nothing.
                        if (!isPlayTween || null == _uiHideTweens || _uiHideTweens.Length == 0)
                        {
                            return;
                        }

                        foreach (var uiHideTween in _uiHideTweens)
                        {
                            uiHideTween.PerformReverseActing();
                        }
                    }, () =>
                    {
                        // The second callback deactivates the canvas, runs completeAction and
                        // clears IsActive again.
                        Canvas.gameObject.SetActiveSilent(false);
                        completeAction?.Invoke();
                        IsActive = false;
                    }, isPlayTween && null != _uiHideTweens && _uiHideTweens.Length > 0 ? Math.Max(0, _uiHideTweens[0].TotalTime) : 0f,
                    StringUtils.LinkText(UIName.ToString(), "DelayClose"));


                IsActive = false;
                // Recycling happens right away, so the cache expiry counts from now rather than
                // from the end of the tweens.
                RecycleUIView();
            }

            protected virtual void OnHide()
            {
                // Overrides should call this base version. It destroys the actor, drops this
                // view's actor camera from UIModel, and destroys an active beginner-guide effect
                // before clearing the reference.
                HideActor();

                Singleton<UIModel>.Instance.RemoveUI3DActorCamera(UIName);
                if (null != BeginnerGuideView && BeginnerGuideView.Active)
                {
                    ManagerMediator.UIDynamicEffectManager.Destroy(BeginnerGuideView);
                }

                BeginnerGuideView = null;
            }

            /// <summary>
            /// 刷新自动查找需要动态效果的盒子信息
            /// </summary>
            public void RefreshUIActorGroup(SDK.TweenGroup newGroup = null)
            {
                // Builds the list once, with one null slot per UIActorGroupType from Default up to
                // Count; a bucket is created only when a group of that type turns up.
                if (null == UIActorGroups)
                {
                    UIActorGroups = new List<UIActorGroupList>();
                    for (var i = (int) UIActorGroupType.Default;
                        i < (int) UIActorGroupType.Count;
                        i++)
                    {
                        UIActorGroups.Add(null);
                    }
                }

                // Without a new group, every bucket is emptied and the children are scanned again.
                if (null == newGroup)
                {
                    foreach (var actorGroupType in UIActorGroups)
                    {
                        actorGroupType?.Clear();
                    }
                }

                // Adding one group keeps the existing buckets and returns without a rescan. There
                // is no duplicate check, so a group added twice is listed twice and
                // PerformUIActorGroup calls Play on it twice.
                if (null != newGroup)
                {
                    if (newGroup.UiActorGroupType < 0 || (int) newGroup.UiActorGroupType >= UIActorGroups.Count)
                    {
                        LogManager.LogError("The ui dynamic effect type is ", newGroup.UiActorGroupType,
                            ", gameObject is ", newGroup.name);
                    }
                    else
                    {
                        if (null == UIActorGroups[(int) newGroup.UiActorGroupType])
                        {
                            UIActorGroups[(int) newGroup.UiActorGroupType] = new UIActorGroupList();
                        }

                        UIActorGroups[(int) newGroup.UiActorGroupType].UIActorGroups.Add(newGroup);
                    }

                    return;
                }


                foreach (var actorGroupType in UIActorGroups)
                {
                    actorGroupType?.Clear();
                }

                // Includes inactive children; groups with an out-of-range type are logged and
                // skipped.
                var tweenGroups = GetComponentsInChildren<SDK.TweenGroup>(true);
                if (null == tweenGroups)
                {
                    return;
                }

                foreach (var tweenGroup in tweenGroups)
                {
                    if (null == tweenGroup)
                    {
                        continue;
                    }

                    if (tweenGroup.UiActorGroupType < 0 || (int) tweenGroup.UiActorGroupType >= UIActorGroups.Count)
                    {
                        LogManager.LogError("The ui dynamic effect type is ", tweenGroup.UiActorGroupType,
                            ", gameObject is ", tweenGroup.name);
                        continue;
                    }

                    if (null == UIActorGroups[(int) tweenGroup.UiActorGroupType])
                    {
                        UIActorGroups[(int) tweenGroup.UiActorGroupType] = new UIActorGroupList();
                    }

                    UIActorGroups[(int) tweenGroup.UiActorGroupType].UIActorGroups.Add(tweenGroup);
                }
            }

            public void InitUIActor()
            {
                // Skipped when GetActorShow returns null; the texture is null when no actor camera
                // exists for this view.
                var rawImage = GetActorShow();
                if (null == rawImage)
                {
                    return;
                }

                rawImage.gameObject.SetActiveSilent(true);
                rawImage.texture = UI3DRenderTexture;
            }

            public void HideActor()
            {
                // Destroys any actor even when the subclass has no RawImage; the camera is removed
                // here only when a RawImage exists, though OnHide removes it anyway.
                if (ActorController != null)
                {
                    ManagerMediator.ActorObjectManager.DestroyObjectImmediately(ActorController);
                    ActorController = null;
                }

                var rawImage = GetActorShow();
                if (null == rawImage)
                {
                    return;
                }

                rawImage.texture = null;
                rawImage.gameObject.SetActiveSilent(false);
                Singleton<UIModel>.Instance.RemoveUI3DActorCamera(UIName);
            }

            /// <summary>
            /// Set by ShowUI3DActorAsync and cleared by HideActor; the base GetActorShow check
            /// reads it.
            /// </summary>
            protected IActorController ActorController;

            /// <summary>
            /// A coroutine, so it does nothing until the caller runs it, for example with
            /// StartCoroutine. Any previous actor is destroyed first, and with no RawImage it logs
            /// and stops. The actor is built with this view's UIModel camera and a TransformData
            /// made from transformData, and the image gets the render texture only after
            /// InstantiateAsync finishes.
            /// </summary>
            public IEnumerator ShowUI3DActorAsync(Transform transformData, int modelId)
            {
                if (ActorController != null)
                {
                    ManagerMediator.ActorObjectManager.DestroyObjectImmediately(ActorController);
                    ActorController = null;
                }

                var rawImage = GetActorShow();
                if (null == rawImage)
                {
                    LogManager.LogError("没有找到RawImage");
                    yield break;
                }
                ActorController = ManagerMediator.ActorObjectManager.CreateUI3DActor(modelId,
                    Singleton<UIModel>.Instance.GetUI3DActorCamera(UIName),
                    new TransformHelper.TransformData(transformData));
                yield return ActorController.InstantiateAsync(true, ManagerMediator.PrefabPoolManager);
                rawImage.texture = UI3DRenderTexture;
                rawImage.gameObject.SetActiveSilent(true);
            }


            /// <summary>
            /// Same flow as the model-id overload, with the actor created from a prefab resource
            /// path instead.
            /// </summary>
            public IEnumerator ShowUI3DActorAsync(Transform transformData, string prefabResourcePath)
            {
                if (ActorController != null)
                {
                    ManagerMediator.ActorObjectManager.DestroyObjectImmediately(ActorController);
                    ActorController = null;
                }

                var rawImage = GetActorShow();
                if (null == rawImage)
                {
                    LogManager.LogError("没有找到RawImage");
                    yield break;
                }
                ActorController = ManagerMediator.ActorObjectManager.CreateUI3DActor(prefabResourcePath,
                    Singleton<UIModel>.Instance.GetUI3DActorCamera(UIName),
                    new TransformHelper.TransformData(transformData));
                yield return ActorController.InstantiateAsync(true, ManagerMediator.PrefabPoolManager);
                rawImage.texture = UI3DRenderTexture;
                rawImage.gameObject.SetActiveSilent(true);
            }
        }
    }
}
