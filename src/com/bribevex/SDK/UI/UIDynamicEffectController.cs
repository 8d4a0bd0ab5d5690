/*
 * Drives playback of one UI dynamic effect bound to a TweenGroup view, and builds the matching
 * controller subclass from a controller type. Each Play entry point starts at once or after
 * ControllerData.DelayTime through the task queue. A coroutine then waits until IsLoadComplete is
 * set by the loader, activates the view, applies parameters, starts the tween and reports the end
 * after ControllerData.LogicTime. Delayed tasks are grouped under the view's ToString(), and
 * Destroy cancels that group before raising the destroy callback and clearing Active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.UI;
using com.bribevex.Logic.UI;
using UnityEngine;
using UnityEngine.Events;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// View may be null at construction and assigned later by the loader. The play coroutines wait
    /// on IsLoadComplete rather than on View being set.
    /// </summary>
    public abstract class UIDynamicEffectController : IUIDynamicEffectController
    {
        public UIDynamicEffectControllerData ControllerData { get; private set; }
        public UIDynamicEffectName Name { get; private set; }
        public TweenGroup View { get; set; }
        public bool IsLoadComplete { get; set; }

        public bool Active { get; private set; }
        /// <summary>
        /// True only during the first play that reaches the tween, and false on every later play;
        /// it is tracked through _isHavingPlay.
        /// </summary>
        protected bool IsFirstPlay { get; private set; }
        private bool _isHavingPlay;


        /// <summary>
        /// Optional callback, raised by Destroy with this controller; it may be null.
        /// </summary>
        private readonly UnityAction<IUIDynamicEffectController> _onDestroyEvent;
        protected UIDynamicEffectController(UIDynamicEffectControllerData uiDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName, TweenGroup view, UnityAction<IUIDynamicEffectController> destroyEvent)
        {
            ControllerData = uiDynamicEffectControllerData;
            Name = uiDynamicEffectName;
            View = view;
            _onDestroyEvent = destroyEvent;
            Active = true;
        }

        /// <summary>
        /// Hook for subclasses. It runs on each play after the view is activated and before the
        /// start callback, and receives the mode params forwarded by the play entry point.
        /// </summary>
        public virtual void SetPlayParam(params object[] modeParams)
        {
            
        }

        public IUIDynamicEffectController PlayDefault(params object[] modeParams)
        {
            // A DelayTime of zero or less plays in this call. Otherwise the play is queued under
            // this controller's ToString() group, so Destroy can cancel it before it runs.
            if (ControllerData.DelayTime <= 0)
            {
                PrivatePlay(null, null);
            }
            else
            {
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    PrivatePlay(null, null);

                }, ControllerData.DelayTime, ToString());
            }
            return this;
        }

        public IUIDynamicEffectController PlayWithEnd(Action<GameObject> playEndAction, params object[] modeParams)
        {
            // Same delay rule as PlayDefault, with no start callback and with the end callback and
            // params forwarded.
            if (ControllerData.DelayTime <= 0)
            {
                PrivatePlay(null, playEndAction, modeParams);
            }
            else
            {
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    PrivatePlay(null, playEndAction, modeParams);

                }, ControllerData.DelayTime, ToString());
            }
            return this;
        }
        public IUIDynamicEffectController Play(Action<GameObject> playStartAction, Action<GameObject> playEndAction, params object[] modeParams)
        {
            if (ControllerData.DelayTime <= 0)
            {
                PrivatePlay(playStartAction, playEndAction, modeParams);
            }
            else
            {
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    PrivatePlay(playStartAction, playEndAction, modeParams);

                }, ControllerData.DelayTime, ToString());
            }
            return this;
        }

        /// <summary>
        /// The init action runs in its own coroutine as soon as loading completes, apart from the
        /// delay. With a positive DelayTime, it can therefore run before the play starts.
        /// </summary>
        public IUIDynamicEffectController Play(Action<GameObject> initAction, Action<GameObject> playStartAction, Action<GameObject> playEndAction, params object[] modeParams)
        {
			ContextEntranceUtils.StaticStartCoroutine(DoInitActionAsync(initAction));

            if (ControllerData.DelayTime <= 0)
            {
                PrivatePlay(playStartAction, playEndAction, modeParams);
            }
            else
            {
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    PrivatePlay(playStartAction, playEndAction, modeParams);

                }, ControllerData.DelayTime, ToString());
            }

            return this;
        }

        /// <summary>
        /// Does nothing for a null action. Otherwise it polls once per frame until IsLoadComplete,
        /// then passes the view's GameObject.
        /// </summary>
        IEnumerator DoInitActionAsync(Action<GameObject> initAction)
        {
            if (initAction == null) yield break;

            while (!IsLoadComplete)
            {
                yield return null;
            }

            initAction(View.gameObject);

        }

        /// <summary>
        /// The try covers only starting the coroutine. Exceptions thrown later inside the
        /// coroutine's steps are not caught here.
        /// </summary>
        void PrivatePlay(Action<GameObject> playStartAction, Action<GameObject> playEndAction, params object[] modeParams)
        {
            try
            {
                ContextEntranceUtils.StaticStartCoroutine(PrivatePlayAsync(playStartAction, playEndAction, modeParams));
            }
            catch (Exception e)
            {
                LogManager.LogException(Name, "动效报错啦, ", e);
            }
        }
        IEnumerator PrivatePlayAsync(Action<GameObject> playStartAction, Action<GameObject> playEndAction, params object[] modeParams)
        {
            // Polls every frame. The loader sets IsLoadComplete even when spawning failed, and
            // that case ends at the null View check below.
            while (!IsLoadComplete)
            {
                yield return null;
            }

            if (null == View)
            {
                LogManager.LogError("NULL == View", Name);
                yield break;
            }

            //不管有没有播放动效先激活节点。保证SetParam等等方法可以在动效播放前调用。
            GameObjectHelper.SetActiveSilent(View.gameObject, true);

            View.UIDynamicEffectName = Name.ToString();

            // Parameters are applied after activation and before the start callback and tween, so
            // subclasses can configure the view before it plays.
            SetPlayParam(modeParams);

            if (null != playStartAction)
                playStartAction(View.gameObject);
            // Read before _isHavingPlay is set, so it is true only on the first run.
            IsFirstPlay = !_isHavingPlay;
            _isHavingPlay = true;
            // 具体动效播放
            if (null != View)
            {
                View.Play(false);
            }
            // After the tween starts, an order-in-layer component on the view's parent, if there
            // is one, applies its ordering again.
            SetOrderInLayerComponent orderInLayer = View.transform.parent.GetComponent<SetOrderInLayerComponent>();
            if (null != orderInLayer)
            {
                orderInLayer.AutoSet();
            }
            // Without an end callback the play ends here. A LogicTime of zero or less calls the
            // callback in the same frame; otherwise it is queued in the same group, so Destroy
            // cancels it.
            if (null == playEndAction) yield break;
            if (ControllerData.LogicTime <= 0)
            {
                playEndAction(View.gameObject);
            }
            else
            {
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    playEndAction(View.gameObject);

                }, ControllerData.LogicTime, ToString());
                
            }
        }

        

        /// <summary>
        /// Cancels every pending delayed play and end task in this view's group, then raises the
        /// destroy callback. It does not release the view; the manager does that.
        /// </summary>
        public void Destroy()
        {
            ManagerMediator.TaskQueueManager.StopGroup(ToString());
            if (null != _onDestroyEvent)
                _onDestroyEvent(this);
            Active = false;
        }

        public IUIDynamicEffectController SetParentSilent(Transform parent)
        {
            View.transform.SetParentSilent(parent, true);
            return this;
        }
        
        /// <summary>
        /// Returns null and leaves the view unchanged when the config entry or canvas is missing.
        /// Otherwise it reparents under the canvas for the configured sorting layer and flattens
        /// depth to z 0, then resets scale to one.
        /// </summary>
        public IUIDynamicEffectController SetParentToCanvas()
        {
            var uiDynamicEffectData = ManagerMediator.ConfigManager.UIDynamicEffectConfig.Find(Name);
            if (uiDynamicEffectData == null)
            {
                LogManager.LogError("Invalid database");
                return null;
            }
            var parent = ContextRoot<UIRoot, UIContext>.Instance.CrossContext.InjectionBinder.GetInstance<UIModel>().GetCanvas(uiDynamicEffectData.SortingLayerType).transform;
            if (null == parent)
            {
                LogManager.LogError("Invalid parent");
                return null;
            }
            View.transform.SetParentSilent(parent, true);
            RectTransform rectTransform = View.gameObject.GetComponent<RectTransform>();
            if (null != rectTransform)
            {
                // Copies the 2D anchored position into the 3D one, which sets z to 0. For example,
                // (10, 20, 5) becomes (10, 20, 0).
                rectTransform.anchoredPosition3D = rectTransform.anchoredPosition;
            }
            else
            {
                // Without a RectTransform, the two-argument Vector3 keeps x and y and sets the
                // world z to 0.
                View.transform.position =
                    new Vector3(View.transform.position.x, View.transform.position.y);
            }
            View.transform.localScale = Vector3.one;
            return this;
        }
        
        /// <summary>
        /// Reparents under the given canvas and resets scale, but still returns null when the
        /// effect has no config entry.
        /// </summary>
        public IUIDynamicEffectController SetParentToUIView(Canvas canvas)
        {
            var uiDynamicEffectData = ManagerMediator.ConfigManager.UIDynamicEffectConfig.Find(Name);
            if (uiDynamicEffectData == null)
            {
                LogManager.LogError("Invalid database");
                return null;
            }
            var parent = canvas.transform;
            if (null == parent)
            {
                LogManager.LogError("Invalid parent");
                return null;
            }
            View.transform.SetParentSilent(parent);
            View.transform.localScale = Vector3.one;
            return this;
        }
        
        /// <summary>
        /// Serves as the task queue group name and is read each time a task is queued or cancelled;
        /// it is empty while no view is assigned.
        /// </summary>
        public override string ToString()
        {
            return null != View ? View.ToString() : string.Empty;
        }
    }

    /// <summary>
    /// Maps each controller type to a constructor lambda, so config data chooses which controller
    /// subclass is built.
    /// </summary>
    public static class UIDynamicEffectControllerFactory
    {
        private delegate UIDynamicEffectController NewDelegate(UIDynamicEffectControllerData uIDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName, TweenGroup tweenGroup, UnityAction<IUIDynamicEffectController> destroyEvent = null);

        private static readonly Dictionary<UIDynamicEffectControllerType, NewDelegate> s_FactoryDict;

        /// <summary>
        /// Registers seven controller types. Any type missing from this table makes New log an
        /// error and return null.
        /// </summary>
        static UIDynamicEffectControllerFactory()
        {
            var dict = new Dictionary<UIDynamicEffectControllerType, NewDelegate>();
            dict.Add(UIDynamicEffectControllerType.Default,
                (uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent) => new UIDynamicEffectControllerDefault(uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent));
            dict.Add(UIDynamicEffectControllerType.Move2To2D,
                (uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent) => new UIDynamicEffectControllerMove2To2D(uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent));
            dict.Add(UIDynamicEffectControllerType.Move2To3D,
                (uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent) => new UIDynamicEffectControllerMove2To3D(uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent));
            dict.Add(UIDynamicEffectControllerType.Move3To2D,
                (uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent) => new UIDynamicEffectControllerMove3To2D(uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent));
            dict.Add(UIDynamicEffectControllerType.Move3To3D,
                (uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent) => new UIDynamicEffectControllerMove3To3D(uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent));
            dict.Add(UIDynamicEffectControllerType.MoveAndRotate3To3D,
                (uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent) => new UIDynamicEffectControllerMoveAndRotate3To3(uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent));
            dict.Add(UIDynamicEffectControllerType.MoveLineRenderMove2To2,
                (uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent) => new UIDynamicEffectControllerLineRenderMove2To2D(uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent));
            s_FactoryDict = dict;
        }

        public static UIDynamicEffectController New(UIDynamicEffectControllerData uIDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName, TweenGroup tweenGroup, UnityAction<IUIDynamicEffectController> destroyEvent = null)
        {
            if (!s_FactoryDict.ContainsKey(uIDynamicEffectControllerData.ControllerType))
            {
                LogManager.LogError("Doesn't register in UIDynamicEffectControllerFactory: ", uIDynamicEffectControllerData.ControllerType);
                return null;
            }
            // Builds the controller with the caller's data, name, view and destroy callback
            // unchanged.
            return s_FactoryDict[uIDynamicEffectControllerData.ControllerType](uIDynamicEffectControllerData, uiDynamicEffectName, tweenGroup, destroyEvent);

        }
    }

    /// <summary>
    /// Plain controller that uses the base play behavior without overrides.
    /// </summary>
    public class UIDynamicEffectControllerDefault : UIDynamicEffectController
    {
        public UIDynamicEffectControllerDefault(UIDynamicEffectControllerData uiDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName, TweenGroup view, UnityAction<IUIDynamicEffectController> destroyEvent = null) : base(uiDynamicEffectControllerData, uiDynamicEffectName, view, destroyEvent)
        {
        }
    }
}
