/*
 * Connects the login view to the login view signals and to its clickable controls. OnRegister
 * subscribes view methods to five signals from the shared signal manager and routes the view's
 * OnClickSignal to OnClick. It also fills ViewEventTriggerActions, which maps each listed control
 * to its action. OnRemove removes the same six listeners and clears the map, so listeners do not
 * outlive the mediator.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.ChannelSDK;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.OpenUICommand;
using UnityEngine;
using DG.Tweening;

namespace com.bribevex.Context.Game.Login
{
    public class LoginUIMediator : LoginBaseUIMediator
    {
        /// <summary>
        /// Platform codes passed to View.YYBLogin: "1" for the QQ button and "2" for the WeiXin
        /// button.
        /// </summary>
        public const string Platform_QQ = "1";
        public const string Platform_WX = "2";
        [Inject]
        public LoginUIView View { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.OnClickSignal.AddListener(OnClick);
            // The listeners are the view's own method groups. OnRemove can detach them because
            // method-group delegates with the same target and method compare equal.
            SignalManager.ViewSignalManager.LoginRefreshChooseServerSignal.AddListener(View.ServerView.RefreshInfo);
            SignalManager.ViewSignalManager.LoginShowServerInfoSignal.AddListener(View.ServerView.ShowServerInfo);
            SignalManager.ViewSignalManager.LoginYYBSignal.AddListener(View.ShowYYBLogin);
            SignalManager.ViewSignalManager.LoginSetUIState.AddListener(View.SetUIState);
            SignalManager.ViewSignalManager.LoginJintTouState.AddListener(View.JingTouState);
            // The map is rebuilt on each registration. The Click and JumpStoryButton entries map
            // to empty actions.
            ViewEventTriggerActions = new Dictionary<SDK.UI.EventTriggerListener, Action>
                {
                    {
                        View.YYBLoginView.WeiXinLogin, () => { View.YYBLogin(Platform_WX); }
                    },
                    {
                        View.YYBLoginView.QQLogin, () => { View.YYBLogin(Platform_QQ); }
                    },

                    {
                        View.NormalLoginView.GuestLogin, () =>
                        {
                            View.GuestLogin();
                        }
                    },
                    {
                        View.DebugLoginView.Login, () =>
                        {
                            View.DebugLogin();
                        }
                    },
                    {
                        View.ServerView.ChooseSeverButton, () =>
                        {
                            // Choosing a server opens the separate server chooser UI through the
                            // UI signal manager.
                            UISignalManager.OpenUISignal.Dispatch(new CommandParam
                            {
                                UIName = UIDefine.Name.LoginChooseServer,
                            });
                        }
                    },
                    {
                        View.Click, () =>
                        {
                
                        }
                    },
                    {
                        View.JumpStoryButton, () =>
                        {
                        }
                    },
                };
        }

        /// <summary>
        /// Base removal runs first, then each of the six listeners added in OnRegister is removed
        /// and the action map is dropped.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            SignalManager.ViewSignalManager.LoginRefreshChooseServerSignal.RemoveListener(
                View.ServerView.RefreshInfo);
            SignalManager.ViewSignalManager.LoginShowServerInfoSignal.RemoveListener(View.ServerView.ShowServerInfo);
            SignalManager.ViewSignalManager.LoginYYBSignal.RemoveListener(View.ShowYYBLogin);
            SignalManager.ViewSignalManager.LoginJintTouState.RemoveListener(View.JingTouState);
            SignalManager.ViewSignalManager.LoginSetUIState.RemoveListener(View.SetUIState);
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }
}
