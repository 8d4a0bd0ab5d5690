/*
 * Opens, closes, restores and hides UI screens, each action being a command whose Execute method
 * reads and changes UIModel's shared state. That state is ActiveUIViews (loaded views in order),
 * FullScreenUINames (a stack of full-screen names, last entry on top) and PopupUINames (the popups
 * recorded under each full-screen name). Opening loads a view in a coroutine via
 * UIModel.CreateUIView and updates these collections only inside the load callback, so they change
 * after Execute has returned. Closing a full-screen screen dispatches BackOpenFormerUIsSignal, and
 * BackOpenFormerUIsCommand walks the stack back to a screen it can reshow. The scene loading UI is
 * kept apart in SceneLoadingUILoadState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Audio;
using com.bribevex.Context.Game.Scene;
using strange.extensions.signal.impl;

namespace com.bribevex.Context.UI {
    /// <summary>
    /// Reshows the topmost full-screen screen that can still be opened, together with its recorded
    /// popups, after the screen above it has been closed.
    /// </summary>
    public class BackOpenFormerUIsCommand : UIBaseCommand
    {
        /// <summary>
        /// Screen opened when the full-screen stack ends up empty; it is used only if
        /// TypeUtils.IsEnumDefined accepts it.
        /// </summary>
        [Inject]
        public UIDefine.Name EmptyUIName { get; set; }

        public override void Execute()
        {
            // Walks the stack from the top down. For example, with a stack of [A, B] where B
            // cannot be reopened, B and its popup list are dropped, and A is then tried.
            for (int i = UIModel.FullScreenUINames.Count - 1; i >= 0; i--)
            {
                UIDefine.Name fullScreenName = UIModel.FullScreenUINames[i];
                if (!UIView.CanBackOpenTo(fullScreenName) || !ShowUI(fullScreenName))
                {
                    // The popup list is removed together with its full-screen name so the two
                    // collections keep the same keys.
                    UIModel.PopupUINames.Remove(fullScreenName);
                    UIModel.FullScreenUINames.RemoveAt(i);
                    continue;
                }

                List<UIDefine.Name> popupNames = UIModel.PopupUINames[fullScreenName];
                // Failed popups are collected first and removed after the loop, so popupNames is
                // not changed while it is being indexed.
                List<UIDefine.Name> failedPopups = new List<UIDefine.Name>();
                for (int j = 0; j < popupNames.Count; j++)
                {
                    if (!UIView.CanBackOpenTo(popupNames[j]) || !ShowUI(popupNames[j]))
                    {
                        failedPopups.Add(popupNames[j]);
                    }
                }
                for (int k = 0; k < failedPopups.Count; k++)
                {
                    popupNames.Remove(failedPopups[k]);
                }
                // Stops after the first full-screen screen that starts loading, so lower screens
                // stay on the stack without being shown.
                break;
            }

            // Runs after the loop, so it only fires when every stacked screen was dropped or the
            // stack was already empty.
            if (UIModel.FullScreenUINames.Count <= 0 && TypeUtils.IsEnumDefined<UIDefine.Name>(EmptyUIName))
            {
                UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = EmptyUIName });
            }
        }

        /// <summary>
        /// Returns false when the screen is already active. Otherwise it returns true as soon as
        /// loading starts, so a load that fails later in the callback does not count as a failure
        /// to the caller.
        /// </summary>
        private bool ShowUI(UIDefine.Name uiName)
        {
            UIView activeUI = UIModel.GetActiveUI(uiName);
            if (null != activeUI)
            {
                if (uiName != UIDefine.Name.None)
                {
                    // The log is skipped for UIDefine.Name.None, though false is still returned.
                    LogManager.LogError("返回打开一个已经打开的界面了", uiName);
                }
                return false;
            }

            ContextEntranceUtils.StaticStartCoroutine(UIModel.CreateUIView(uiName, uiLoadState =>
            {
                UIView view = uiLoadState.UIView;
                if (null == view)
                {
                    LogManager.LogError("Can not instantiate ui ", uiName);
                    return;
                }
                // The current top UI is read before this view joins ActiveUIViews, and it stops
                // receiving raycasts so input goes to the popup being restored.
                if (UIModel.GetUIType(uiName) == UIDefine.OpenType.PopUp)
                {
                    UIView topUI = UIModel.GetTopActiveUI();
                    if (topUI)
                    {
                        topUI.IsBlocksRaycasts = false;
                    }
                }
                // The view is registered only after it has loaded. The stack and popup lists are
                // left as they are because the caller already holds these names there.
                UIModel.ActiveUIViews.Add(uiLoadState);
                view.Show(true, null, true);
            }));
            return true;
        }
    }

    public abstract class UIBaseCommand : CommandBase
    {
    }

    /// <summary>
    /// Hides every active view and empties all three tracking collections before a scene change;
    /// SceneLoadingUILoadState is not touched.
    /// </summary>
    public class CloseAllUIBeforeChangeSceneCommand : UIBaseCommand
    {
        public override void Execute()
        {
            // Iterates in reverse and skips null entries or entries whose view has not loaded yet.
            for (int i = UIModel.ActiveUIViews.Count - 1; i >= 0; i--)
            {
                UILoadState loadState = UIModel.ActiveUIViews[i];
                if (loadState != null && null != loadState.UIView)
                {
                    loadState.UIView.Hide(true, null);
                }
            }
            // Clearing happens after all views have been hidden, so no view is dropped while still
            // shown.
            UIModel.ActiveUIViews.Clear();
            UIModel.FullScreenUINames.Clear();
            UIModel.PopupUINames.Clear();
        }
    }

    /// <summary>
    /// Closes one screen. When that screen is full-screen, each of its popups is closed through
    /// CloseUISignal before the former screen is restored.
    /// </summary>
    public class CloseUIAndPromptCommand : UIBaseCommand
    {
        [Inject]
        public UIDefine.Name UIName { get; set; }

        public override void Execute()
        {
            // The scene loading UI is only hidden; it never appears in ActiveUIViews or in the
            // stacks.
            if (UIDefine.Name.SceneLoading == UIName)
            {
                CloseSceneLoadingUI();
                return;
            }

            // A screen that is not active is ignored, so a repeated close does nothing.
            UILoadState loadState = UIModel.GetActiveUILoadState(UIName);
            if (loadState == null)
            {
                return;
            }
            UIModel.ActiveUIViews.Remove(loadState);
            if (null != loadState.UIView)
            {
                loadState.UIView.Hide(true, null);
            }

            // Closing a popup gives raycasts back to whichever UI is now on top and removes the
            // popup from the list of the current top full-screen screen.
            if (loadState.UIData.Type == UIDefine.OpenType.PopUp)
            {
                UIView topUI = UIModel.GetTopActiveUI();
                if (topUI)
                {
                    topUI.IsBlocksRaycasts = true;
                }
                if (UIModel.FullScreenUINames.Count > 0)
                {
                    UIDefine.Name lastFullScreen = UIModel.FullScreenUINames[UIModel.FullScreenUINames.Count - 1];
                    UIModel.PopupUINames[lastFullScreen].Remove(UIName);
                }
                return;
            }
            if (loadState.UIData.Type == UIDefine.OpenType.FullScreen)
            {
                UIModel.FullScreenUINames.Remove(UIName);
                // Each popup gets its own close signal, so any close handling for it runs before
                // the list under UIName is discarded.
                foreach (UIDefine.Name popupName in UIModel.PopupUINames[UIName])
                {
                    UISignalManager.CloseUISignal.Dispatch(popupName);
                }
                UIModel.PopupUINames.Remove(UIName);
                // The invalid enum value is passed as the empty-stack fallback screen.
                UISignalManager.BackOpenFormerUIsSignal.Dispatch(TypeUtils.GetEnumInvalid<UIDefine.Name>());
            }
        }

        /// <summary>
        /// Hides the loading view when it has loaded. The load state is kept so the next open can
        /// reuse it.
        /// </summary>
        private void CloseSceneLoadingUI()
        {
            if (UIModel.SceneLoadingUILoadState == null || null == UIModel.SceneLoadingUILoadState.UIView)
            {
                return;
            }
            UIModel.SceneLoadingUILoadState.UIView.Hide(true, null);
        }
    }

    /// <summary>
    /// Closes one screen. Unlike CloseUIAndPromptCommand, closing a full-screen screen here
    /// discards its popup list without sending close signals for those popups.
    /// </summary>
    public class CloseUICommand : UIBaseCommand
    {
        [Inject]
        public UIDefine.Name UIName { get; set; }

        public override void Execute()
        {
            if (UIDefine.Name.SceneLoading == UIName)
            {
                CloseSceneLoadingUI();
                return;
            }

            UILoadState loadState = UIModel.GetActiveUILoadState(UIName);
            if (loadState == null)
            {
                return;
            }
            UIModel.ActiveUIViews.Remove(loadState);
            if (null != loadState.UIView)
            {
                loadState.UIView.Hide(true, null);
            }

            UIDefine.OpenType openType = loadState.UIData.Type;
            if (openType == UIDefine.OpenType.FullScreen)
            {
                // The screen leaves the stack and loses its popup list before
                // BackOpenFormerUIsSignal is dispatched, so the restore step starts from the
                // screen below.
                UIModel.FullScreenUINames.Remove(UIName);
                UIModel.PopupUINames.Remove(UIName);
                UISignalManager.BackOpenFormerUIsSignal.Dispatch(TypeUtils.GetEnumInvalid<UIDefine.Name>());
            }
            else if (openType == UIDefine.OpenType.PopUp)
            {
                UIView topUI = UIModel.GetTopActiveUI();
                if (topUI)
                {
                    topUI.IsBlocksRaycasts = true;
                }
                // Popups are tracked only under the current top full-screen name; with an empty
                // stack there is no list to update.
                if (UIModel.FullScreenUINames.Count > 0)
                {
                    UIDefine.Name lastFullScreen = UIModel.FullScreenUINames[UIModel.FullScreenUINames.Count - 1];
                    UIModel.PopupUINames[lastFullScreen].Remove(UIName);
                }
            }
        }

        private void CloseSceneLoadingUI()
        {
            if (UIModel.SceneLoadingUILoadState == null || null == UIModel.SceneLoadingUILoadState.UIView)
            {
                return;
            }
            UIModel.SceneLoadingUILoadState.UIView.Hide(true, null);
        }
    }

    /// <summary>
    /// Detaches the actor from the UI floor, resets its transform and destroys the floor object.
    /// </summary>
    public class HideUI3DActorCommand : UIBaseCommand
    {
        [Inject]
        public IUI3DActorController IUI3DActorController { get; set; }

        public override void Execute()
        {
            // Without a floor there is nothing to undo. Because UIFloor is set to null at the end,
            // a second run returns here.
            if (null == IUI3DActorController.UIFloor)
            {
                return;
            }
            // Unparenting comes before Destroy, so the actor's transform is not destroyed along
            // with the floor object.
            IUI3DActorController.Transform.parent = null;
            TransformHelper.Reset(IUI3DActorController.Transform);
            UnityEngine.Object.Destroy(IUI3DActorController.UIFloor.gameObject);
            IUI3DActorController.UIFloor = null;
        }
    }

    public class OpenFormerUICommand : UIBaseCommand
    {
        public override void Execute()
        {
        }
    }

    /// <summary>
    /// Opens a message box by forwarding its parameters through OpenUISignal.
    /// </summary>
    public class OpenMessageBoxCommand : UIBaseCommand
    {
        [Inject]
        public CommandParam Param { get; set; }

        public override void Execute()
        {
            ShowMessageBox();
        }

        private void ShowMessageBox()
        {
            Signal<OpenUICommand.CommandParam> openUISignal = UISignalManager.OpenUISignal;
            OpenUICommand.CommandParam openParam = new OpenUICommand.CommandParam();
            openParam.UIName = Param.MessageBoxUIName;
            // The whole CommandParam is passed as the only show parameter, so the message box view
            // receives the texts and actions together.
            openParam.ShowParams = new object[] { Param };
            openUISignal.Dispatch(openParam);
        }

        /// <summary>
        /// Texts and actions shown by a message box. The constructor fills them from a message box
        /// table row, with the caller's values taking priority.
        /// </summary>
        public class CommandParam
        {
            public string TitleString;
            public string ContentString1;
            public int CurrencyTypeCount;
            public string ContentString2;
            public string WarningContentString;
            public Action ConfirmAction;
            public Action CancelAction;
            public string ConfirmString;
            public string CancelString;
            public UIDefine.Name MessageBoxUIName;

            public CommandParam()
            {
            }

            public CommandParam(MessageBoxDictType messageBoxDictType, Action confirmAction = null, Action cancelAction = null, string title = null, string content = null, string warningContent = null, string confirmString = null, string cancelString = null, int currencyCount = 0, bool isClose = true)
            {
                // The template is looked up by the integer value of messageBoxDictType.
                TableTemplateMessageBox template = ManagerMediator.DataManager.GetTableData<TableTemplateMessageBox>((int)messageBoxDictType);
                if (template == null)
                {
                    LogManager.LogError("无效的MessageBoxDictType:", messageBoxDictType);
                    // With no template the constructor returns early, leaving every field at its
                    // default, including a null ConfirmAction and CancelAction.
                    return;
                }

                // A null or empty override falls back to the template text; for example, title ""
                // uses template.Title.
                TitleString = !string.IsNullOrEmpty(title) ? title : template.Title;
                ContentString1 = !string.IsNullOrEmpty(content) ? content : template.Content1;
                CurrencyTypeCount = currencyCount;
                ContentString2 = !string.IsNullOrEmpty(content) ? content : template.Content2;
                WarningContentString = !string.IsNullOrEmpty(warningContent) ? warningContent : template.WarningContent;

                // The actions read MessageBoxUIName when they are invoked, so they see the value
                // assigned at the end of this constructor.
                if (confirmAction == null)
                {
                    ConfirmAction = () => Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(MessageBoxUIName);
                }
                else
                {
                    ConfirmAction = () =>
                    {
                        confirmAction();
                        // After a supplied confirm action runs, the box closes only when both
                        // template.IsClose and isClose are true; the default confirm action always
                        // closes the box.
                        if (template.IsClose & isClose)
                        {
                            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(MessageBoxUIName);
                        }
                    };
                }
                // A supplied cancel action replaces the close entirely, so the box stays open
                // unless that action closes it.
                CancelAction = cancelAction ?? (() => Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(MessageBoxUIName));

                ConfirmString = !string.IsNullOrEmpty(confirmString) ? confirmString : template.ConfirmText;
                CancelString = !string.IsNullOrEmpty(cancelString) ? cancelString : template.CancelText;
                MessageBoxUIName = template.UIName;
            }
        }
    }

    /// <summary>
    /// Opens a screen, choosing among the scene loading UI, a screen not on the full-screen stack,
    /// and a stacked screen being returned to.
    /// </summary>
    public class OpenUICommand : UIBaseCommand
    {
        [Inject]
        public CommandParam Param { get; set; }

        public override void Execute()
        {
            if (UIDefine.Name.SceneLoading == Param.UIName)
            {
                ShowSceneLoadingUI();
                return;
            }
            // A name already on the full-screen stack goes to ShowOpenedUI, which rewinds the
            // stack to it instead of pushing it again.
            if (!UIModel.FullScreenUINames.Contains(Param.UIName))
            {
                ShowNewUI();
                return;
            }
            ShowOpenedUI();
        }

        private void ShowSceneLoadingUI()
        {
            // A loaded scene loading state is reused and shown again without reloading.
            if (UIModel.SceneLoadingUILoadState != null)
            {
                UIView loadingView = UIModel.SceneLoadingUILoadState.UIView;
                if (null == loadingView)
                {
                    LogManager.LogError("Can not instantiate ui ", Param.UIName);
                    return;
                }
                loadingView.Show(true, Param.ShowParams, false);
                if (Param.FinishCallback != null)
                {
                    Param.FinishCallback(UIModel.SceneLoadingUILoadState);
                }
                return;
            }

            ContextEntranceUtils.StaticStartCoroutine(UIModel.CreateUIView(Param.UIName, uiLoadState =>
            {
                // The state is stored even when the view failed to instantiate, so later opens
                // take the reuse path and log the error again instead of reloading.
                UIModel.SceneLoadingUILoadState = uiLoadState;
                UIView view = uiLoadState.UIView;
                if (null == view)
                {
                    LogManager.LogError("Can not instantiate ui ", Param.UIName);
                    return;
                }
                view.Show(true, Param.ShowParams, false);
                if (Param.FinishCallback != null)
                {
                    Param.FinishCallback(uiLoadState);
                }
            }));
        }

        /// <summary>
        /// Opens a screen that is not on the full-screen stack, or brings an active one forward.
        /// </summary>
        private void ShowNewUI()
        {
            UILoadState existingState = UIModel.GetActiveUILoadState(Param.UIName);
            if (existingState != null)
            {
                // Removing the state and adding it back moves it to the end of ActiveUIViews
                // without creating a duplicate entry.
                UIModel.ActiveUIViews.Remove(existingState);
                UIModel.ActiveUIViews.Add(existingState);
                // A null view means this screen's load is still in progress, so only the order
                // changes.
                if (null == existingState.UIView)
                {
                    LogManager.LogError(Param.UIName, "还没有加载完");
                    return;
                }
                existingState.UIView.Show(true, Param.ShowParams, false);
                return;
            }

            // The wait flag is raised before loading. A failed load clears it, together with
            // setting OpenUIStartTime to -1.
            if (UIModel.GetUIType(Param.UIName) == UIDefine.OpenType.FullScreen)
            {
                Singleton<UIModel>.Instance.IsShowWaitServerResponse = true;
            }

            ContextEntranceUtils.StaticStartCoroutine(UIModel.CreateUIView(Param.UIName, uiLoadState =>
            {
                UIView view = uiLoadState.UIView;
                if (null == view)
                {
                    Singleton<UIModel>.Instance.OpenUIStartTime = -1L;
                    Singleton<UIModel>.Instance.IsShowWaitServerResponse = false;
                    LogManager.LogError("Can not instantiate ui ", Param.UIName);
                    return;
                }

                UIDefine.OpenType openType = UIModel.GetUIType(Param.UIName);
                if (openType == UIDefine.OpenType.FullScreen)
                {
                    // A full-screen screen hides and clears every active view, popups included,
                    // before it is pushed onto the stack.
                    foreach (UILoadState activeState in UIModel.ActiveUIViews)
                    {
                        if (activeState != null && null != activeState.UIView)
                        {
                            activeState.UIView.Hide(true, null);
                        }
                    }
                    UIModel.ActiveUIViews.Clear();
                    UIModel.FullScreenUINames.Add(view.UIName);
                    // Any old popup list under this name is removed so the screen starts with an
                    // empty one, and the Add call never meets an existing key.
                    if (UIModel.PopupUINames.ContainsKey(view.UIName))
                    {
                        UIModel.PopupUINames.Remove(view.UIName);
                    }
                    UIModel.PopupUINames.Add(view.UIName, new List<UIDefine.Name>());
                }
                else if (openType == UIDefine.OpenType.PopUp)
                {
                    UIView topUI = UIModel.GetTopActiveUI();
                    if (null != topUI)
                    {
                        topUI.IsBlocksRaycasts = false;
                    }
                    // Popups are recorded only under the current top full-screen screen; with an
                    // empty stack a popup is shown but not recorded.
                    if (UIModel.FullScreenUINames.Count > 0)
                    {
                        UIDefine.Name lastFullScreen = UIModel.FullScreenUINames[UIModel.FullScreenUINames.Count - 1];
                        UIModel.PopupUINames[lastFullScreen].Add(view.UIName);
                    }
                }

                UIModel.ActiveUIViews.Add(uiLoadState);
                view.Show(true, Param.ShowParams, false);
                if (Param.FinishCallback != null)
                {
                    Param.FinishCallback(uiLoadState);
                }
            }));
        }

        /// <summary>
        /// Returns to a screen already on the full-screen stack.
        /// </summary>
        private void ShowOpenedUI()
        {
            UILoadState openedState = UIModel.GetActiveUILoadState(Param.UIName);
            // When the screen is still active, every active popup is hidden and removed (in
            // reverse, so RemoveAt keeps lower indexes valid), and the screen is shown again.
            if (openedState != null)
            {
                for (int i = UIModel.ActiveUIViews.Count - 1; i >= 0; i--)
                {
                    UILoadState activeState = UIModel.ActiveUIViews[i];
                    if (activeState != null && null != activeState.UIView
                        && UIModel.GetUIType(activeState.UIView.UIName) == UIDefine.OpenType.PopUp)
                    {
                        activeState.UIView.Hide(true, null);
                        UIModel.ActiveUIViews.RemoveAt(i);
                    }
                }
                openedState.UIView.Show(true, Param.ShowParams, false);
                if (Param.FinishCallback != null)
                {
                    Param.FinishCallback(openedState);
                }
                return;
            }

            // Otherwise every active view is hidden and the list cleared before the target screen
            // is reloaded.
            for (int i = UIModel.ActiveUIViews.Count - 1; i >= 0; i--)
            {
                if (null != UIModel.ActiveUIViews[i].UIView)
                {
                    UIModel.ActiveUIViews[i].UIView.Hide(true, null);
                }
            }
            UIModel.ActiveUIViews.Clear();

            // Pops the stack down to the target, which stays. For example, [A, B, C] opened at A
            // leaves [A], and the popup lists of B and C are removed.
            for (int i = UIModel.FullScreenUINames.Count - 1; i >= 0; i--)
            {
                if (Param.UIName == UIModel.FullScreenUINames[i])
                {
                    break;
                }
                UIModel.PopupUINames.Remove(UIModel.FullScreenUINames[i]);
                UIModel.FullScreenUINames.RemoveAt(i);
            }

            // Read after ActiveUIViews was cleared. The same value is used in the load callback to
            // turn off raycasts when the reopened screen is a popup.
            UIView topUI = UIModel.GetTopActiveUI();
            if (null != topUI && topUI.UIData.Id == Param.UIName)
            {
                LogManager.LogError("重新打开相同界面", Param.UIName);
                return;
            }

            ContextEntranceUtils.StaticStartCoroutine(UIModel.CreateUIView(Param.UIName, uiLoadState =>
            {
                UIView view = uiLoadState.UIView;
                if (null == view)
                {
                    LogManager.LogError("Can not instantiate ui ", Param.UIName);
                    return;
                }
                if (UIModel.GetUIType(Param.UIName) == UIDefine.OpenType.PopUp && null != topUI)
                {
                    topUI.IsBlocksRaycasts = false;
                }
                // The stack entry and popup list for this name are kept as they are, so only the
                // view itself is registered again.
                UIModel.ActiveUIViews.Add(uiLoadState);
                view.Show(true, Param.ShowParams, false);
                if (Param.FinishCallback != null)
                {
                    Param.FinishCallback(uiLoadState);
                }
            }));
        }

        /// <summary>
        /// ShowParams is passed straight to UIView.Show, and FinishCallback runs after a successful
        /// show with the load state.
        /// </summary>
        public class CommandParam
        {
            public UIDefine.Name UIName { get; set; }

            public object[] ShowParams { get; set; }

            public Action<UILoadState> FinishCallback { get; set; }
        }
    }

    /// <summary>
    /// Shows the hall screen, changing scene first when the current scene is not the hall.
    /// </summary>
    public class ReturnToMainUICommand : UIBaseCommand
    {
        public override void Execute()
        {
            // Already in the hall, so only the screen is opened through OpenUISignal.
            if (Singleton<SceneModel>.Instance.CurrentSceneId == SceneId.Hall)
            {
                UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.SharpPuzzleHall });
                return;
            }
            // Other scenes switch back to the hall, passing the hall screen name with the scene
            // change.
            Singleton<SceneSignalManager>.Instance.CommandSignalManager.ChangeSceneSignal.Dispatch(new ChangeSceneCommand.CommandParam
            {
                SceneId = SceneId.Hall,
                IsReturnToOldScene = true,
                UIName = UIDefine.Name.SharpPuzzleHall
            });
        }
    }

    /// <summary>
    /// Turns all canvases in Model.Canvases on or off together, skipping null entries.
    /// </summary>
    public class ShowHideAllUICommand : UIBaseCommand
    {
        [Inject]
        public bool IsShow { get; set; }

        [Inject]
        public UIModel Model { get; set; }

        public override void Execute()
        {
            foreach (Canvas canvas in Model.Canvases.Values)
            {
                if (null != canvas)
                {
                    GameObjectHelper.SetActiveSilent(canvas.gameObject, IsShow);
                }
            }
        }
    }

    public class ShowOrHideSceneBackgroundCommand : UIBaseCommand
    {
        [Inject]
        public bool ShowOrHide { get; set; }

        [Inject]
        public SpriteId SceneBackSpriteId { get; set; }

        public override void Execute()
        {
            // The canvas is toggled first; the background sprite is changed only when showing.
            GameObjectHelper.SetActiveSilent(UIModel.SceneCanvas.gameObject, ShowOrHide);
            if (!ShowOrHide)
            {
                return;
            }
            UIModel.SceneBackgroundElementView.SetBackground(SceneBackSpriteId);
        }
    }

    public class ShowPromptCommand : UIBaseCommand
    {
        /// <summary>
        /// Width in UI units beyond which the prompt text stops growing horizontally.
        /// </summary>
        private const int _textMaxWidth = 1000;

        [Inject]
        public string Content { get; set; }

        public override void Execute()
        {
            // The prompt effect loads asynchronously, and the text is filled in once its view
            // object is available.
            ManagerMediator.UIDynamicEffectManager.Open(com.bribevex.SDK.UI.UIDynamicEffectName.Prompt, null, null).Play(OnPromptViewLoaded, null);
        }

        private void OnPromptViewLoaded(GameObject viewGameObject)
        {
            if (null == viewGameObject)
            {
                return;
            }
            Text text = viewGameObject.GetComponentInChildren<Text>();
            if (null == text)
            {
                return;
            }
            // The text is assigned before preferredWidth is read, because that width is measured
            // from the current text.
            text.text = Content;
            ContentSizeFitter fitter = text.GetComponent<ContentSizeFitter>();
            // For example, a preferred width of 1400 gives a rect 1000 wide and preferredHeight
            // tall, while a width of 600 lets the fitter size it to the text.
            if (text.preferredWidth >= _textMaxWidth)
            {
                fitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                text.rectTransform.sizeDelta = new Vector2(_textMaxWidth, text.preferredHeight);
                return;
            }
            fitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        }
    }

    public class AddExpPromptCommand : UIBaseCommand
    {
        [Inject]
        public CommandParam Param { get; set; }

        public override void Execute()
        {
        }

        public class CommandParam
        {
            public long AddExp;
        }
    }

    /// <summary>
    /// Tracks combined power changes across commands and fills in the prompt view's total and
    /// change texts.
    /// </summary>
    public class ZhanLiChangePromptCommand : UIBaseCommand
    {
        private const string StringName = "ZhanLiChangePromptCommand";
        /// <summary>
        /// Static, so the queue and running total are shared by every instance of this command.
        /// </summary>
        private static TaskQueue _taskQueue;
        private static int _totalZhanLiChangeValue;

        [Inject]
        public CommandParam Param { get; set; }

        public override void Execute()
        {
            // While a previous prompt's queue exists, it is destroyed and this change is added to
            // the total; for example, a total of 30 plus a change of 20 gives 50.
            if (_taskQueue != null)
            {
                ManagerMediator.TaskQueueManager.DestroyObjectImmediately(_taskQueue);
                _totalZhanLiChangeValue += Param.ChangeValue;
                return;
            }
            // With no pending queue, the total restarts from this change alone.
            _totalZhanLiChangeValue = Param.ChangeValue;
        }

        /// <summary>
        /// Each missing child or Text component ends the refresh silently; only a missing
        /// AutoPlayAudio is logged.
        /// </summary>
        private void Refresh(GameObject viewGameObject, int zhanLiChangeValue)
        {
            if (null == viewGameObject)
            {
                return;
            }
            RectTransform background = viewGameObject.transform.Find("PanelOffset/Background") as RectTransform;
            if (null == background)
            {
                return;
            }
            AutoPlayAudio autoPlayAudio = background.gameObject.GetComponent<AutoPlayAudio>();
            if (null == autoPlayAudio)
            {
                LogManager.LogError("autoPlayAudio == null");
                return;
            }
            // The sound plays only for increases; zero and negative changes leave it disabled.
            autoPlayAudio.enabled = Param.ChangeValue > 0;

            Transform totalTransform = background.Find("TotalZhanLi");
            if (null == totalTransform)
            {
                return;
            }
            Transform addTransform = background.Find("AddZhanLi");
            if (null == addTransform)
            {
                return;
            }
            Transform decreaseTransform = background.Find("DecreaseZhanLi");
            if (null == decreaseTransform)
            {
                return;
            }
            Text totalText = totalTransform.GetComponent<Text>();
            if (null == totalText)
            {
                return;
            }
            Text addText = addTransform.GetComponent<Text>();
            if (null == addText)
            {
                return;
            }
            Text decreaseText = decreaseTransform.GetComponent<Text>();
            if (null == decreaseText)
            {
                return;
            }

            totalText.text = Param.TotalValue.ToString();
            // The sign of Param.ChangeValue picks which label is shown, while the number shown is
            // the zhanLiChangeValue argument.
            if (Param.ChangeValue > 0)
            {
                GameObjectHelper.SetActiveSilent(addTransform.gameObject, true);
                GameObjectHelper.SetActiveSilent(decreaseTransform.gameObject, false);
                addText.text = zhanLiChangeValue.ToString();
                return;
            }
            // Decreases are shown without their minus sign: -15 becomes "15". A change of zero
            // also takes this branch and shows "0".
            GameObjectHelper.SetActiveSilent(addTransform.gameObject, false);
            GameObjectHelper.SetActiveSilent(decreaseTransform.gameObject, true);
            decreaseText.text = (-zhanLiChangeValue).ToString();
        }

        public class CommandParam
        {
            public int TotalValue;
            public int ChangeValue;
            public float DelayTime;
        }
    }
}
