/*
 * Login screen view. After it is shown, it starts the SDK and fills the server label from the last
 * server used. It then loads the announcement config in a coroutine, and if the announcement is
 * not shown before login, it triggers YYB auto-login; it also picks which login panels are visible
 * from the platform and the debug flag. Debug login copies the typed account and password into the
 * shared LoginModel and dispatches the login-enter signal, while the guest and YYB entries pass
 * the login to the SDK instead. SetUIState toggles the animator's State parameter.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using System.Collections;
using com.bribevex.ChannelSDK;
using com.bribevex.Core;

namespace com.bribevex.Context.Game.Login
{
    public class LoginUIView : LoginBaseUIView
    {
        [AutoUIInject]
        [SerializeField]
        public ServerElementView ServerView;

        [AutoUIInject]
        [SerializeField]
        public DebugLoginElementView DebugLoginView;

        [AutoUIInject]
        [SerializeField]
        public NormalLoginElementView NormalLoginView;

        [AutoUIInject]
        [SerializeField]
        public YYBLoginElementView YYBLoginView;


        [AutoUIInject(includeSelf = true)]
        [SerializeField]
        public EventTriggerListener Click;

        [AutoUIInject(path = "JumpStoryButton")]
        [SerializeField]
        public EventTriggerListener JumpStoryButton;

        [AutoUIInject(path = "JingTou")]
        [SerializeField]
        public GameObject JingTouGo;

        [AutoUIInject(includeSelf = true)]
        [SerializeField]
        public Animator Animator;

        /// <summary>
        /// Released in OnDestroy; nothing in this class assigns it.
        /// </summary>
        private RInstancePrefabLoader _backgroundPrefabLoader;

        /// <summary>
        /// Set to true in InitAfterShow and inverted on each SetUIState call.
        /// </summary>
        public bool IsShow = false;

        [Serializable]
        public class ServerElementView : UIElementView
        {
            [AutoUIInject]
            [SerializeField]
            public Text SeverName;
            [AutoUIInject]
            [SerializeField]
            public Image SeverType;
            [AutoUIInject(path = "SeverNameBackground")]
            [SerializeField]
            public EventTriggerListener ChooseSeverButton;
            [AutoUIInject(path = "ChooseSever_41015")]
            [SerializeField]
            public GameObject ChooseSever;
            public ServerElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate) { }

            /// <summary>
            /// A serverId of -1 means there is no previous server: the type icon is hidden and the
            /// default server name text is shown. Any other id builds the label from the server
            /// list config's zone and name. An id the config does not know leaves the label
            /// unchanged and returns.
            /// </summary>
            public void RefreshInfo(int serverId)
            {
                if (serverId == -1)
                {
                    GameObjectHelper.SetActiveSilent(SeverType.gameObject, false);
                    SeverName.text = ManagerMediator.TextDict.GetString(TextDictType.LoginMoRenFuWuQiMingCheng);
                }
                else
                {
                    var server = ManagerMediator.ConfigManager.ServerListConfig.GetShowServerInfo(serverId);
                    if (server == null)
                    {
                        return;
                    }
                    SeverName.text = ManagerMediator.TextDict.GetString(TextDictType.ServerWithZone, server.Zone.ToString(), server.Name);
                    // Only this branch records the selection; the -1 path leaves
                    // LoginModel.ServerId untouched.
                    Singleton<LoginModel>.Instance.ServerId = serverId;
                }
            }

            public void ShowServerInfo(bool isShow)
            {
                GameObjectHelper.SetActiveSilent(SeverName.gameObject, isShow);
                GameObjectHelper.SetActiveSilent(SeverType.gameObject, isShow);
                GameObjectHelper.SetActiveSilent(SeverName.gameObject, isShow);
                GameObjectHelper.SetActiveSilent(ChooseSever, isShow);
                GameObjectHelper.SetActiveSilent(ChooseSeverButton.gameObject, isShow);
            }
        }

        [Serializable]
        public class DebugLoginElementView : UIElementView
        {
            [AutoUIInject(path = "AccountIdBackground/AccountId")]
            [SerializeField]
            public InputField AccountId;
            [AutoUIInject(path = "PasswordBackground/Password")]
            [SerializeField]
            public InputField Password;
            [AutoUIInject]
            [SerializeField]
            public EventTriggerListener Login;
            public DebugLoginElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate) { }

        }

        [Serializable]
        public class NormalLoginElementView : UIElementView
        {
            [AutoUIInject]
            [SerializeField]
            public EventTriggerListener GuestLogin;
            public NormalLoginElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate) { }
        }

        [Serializable]
        public class YYBLoginElementView : UIElementView
        {
            [AutoUIInject]
            [SerializeField]
            public EventTriggerListener QQLogin;
            [AutoUIInject]
            [SerializeField]
            public EventTriggerListener WeiXinLogin;

            public YYBLoginElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate) { }
        }
        /// <summary>
        /// On the YYB platform the QQ and WeiXin panel is shown; on every other platform the guest
        /// panel is shown. Exactly one of the two is active afterwards.
        /// </summary>
        public void ShowYYBLogin()
        {
            if (AllSDKManager.PlatformId == Platform.YYB)
            {
                NormalLoginView.RectTransform.gameObject.SetActive(false);
                YYBLoginView.RectTransform.gameObject.SetActive(true);
            }
            else
            {
                NormalLoginView.RectTransform.gameObject.SetActive(true);
                YYBLoginView.RectTransform.gameObject.SetActive(false);
            }


        }


        protected override void InitAfterShow()
        {
            // The base show logic runs first, then the SDK is initialised before anything below
            // uses AllSDKManager.
            base.InitAfterShow();
            AllSDKManager.InitSDK();
            // When AppInfoConfig.isLBWan() is true, the beginner guide is switched off in the
            // client config.
            if (AppInfoConfig.isLBWan())
            {
                ManagerMediator.ConfigManager.ClientGameConfig.EnableBeginnerGuide = false;
            }

            Singleton<LogManager>.Instance.StartWatch();
            // Uses the last server saved in the system record, which may be -1 on a fresh install.
            ServerView.RefreshInfo(ManagerMediator.GameRecord.System.LastServerId);
           
            // The announcement runs as a coroutine on a shared runner, so the rest of this method
            // continues without waiting for the config to load.
            ContextEntranceUtils.StaticStartCoroutine(ShowGameNotice());
            var isDebug = false;
            IsShow = true;
            // IsShow is set to true before the animator is reset to the first frame of
            // LoginUIView, so the next SetUIState call treats the screen as shown.
            AnimatorUtils.SetAnimationFirstFarme(Animator, "LoginUIView");
            JingTouState(false);

            isDebug = AllSDKManager.IsDebug;
            
            ShowYYBLogin();

            LogManager.LogWarning(new object[] { "login page ", isDebug });
            // In debug mode the debug panel is shown and pre-filled from saved records: the
            // account comes from the system record and the password from the account record.
            if (isDebug)
            {
                DebugLoginView.RectTransform.gameObject.SetActive(true);
                DebugLoginView.AccountId.text = ManagerMediator.GameRecord.System.LastAccount;
                DebugLoginView.Password.text = ManagerMediator.GameRecord.Account.LastPassword;
            }
            else
            {
                DebugLoginView.RectTransform.gameObject.SetActive(false);
            }
        }

        public void SetUIState()
        {
            // The animator is enabled before the parameter changes so the transition can play.
            Animator.enabled = true;
            // State receives the inverse of the current IsShow, which equals the new IsShow. From
            // shown (true), State becomes false and IsShow false; a second call sets both back to
            // true.
            Animator.SetBool("State", !IsShow);
            IsShow = !IsShow;
        }
        public void JingTouState(bool isActive)
        {
            GameObjectHelper.SetActiveSilent(JingTouGo, isActive);
        }

        private IEnumerator ShowGameNotice()
        {
            // Waits for the announcement config to load. When it is not shown before login, YYB
            // auto-login starts straight away.
            yield return ManagerMediator.ConfigManager.LoadAffichey();

            if (!ManagerMediator.ConfigManager.AfficheConfig.IsShowBeforeLogin)
            {
                AllSDKManager.YYBAutoLogin();
            }

        }

        /// <summary>
        /// 显示摄像机
        /// </summary>
        private void ShowCamera()
        {
            // Moves the scene camera to the login scene's camera point, then applies the hall
            // field of view from the client config.
            Singleton<LogManager>.Instance.StartWatch();
            var cameraPoint = ManagerMediator.DynamicSceneManager
                .GetPointData(SceneSubConfig.SceneConfigType.Login, (int)SceneSubConfig.LoginPointType.Camera);
            var cameraTrans = ManagerMediator.SceneCamera.gameObject;
            cameraPoint.Format(cameraTrans);
            ManagerMediator.SceneCamera.fieldOfView = ManagerMediator.ConfigManager.ClientGameConfig
                .HallCameraAmendFieldOfView;
        }

        protected override void OnHide()
        {
            base.OnHide();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The loader is passed by ref, so Release can reset the field along with releasing it.
            AbstractResourceLoader.Release(ref _backgroundPrefabLoader);
        }

        private void ShowBackgroundUIView(bool isShow)
        {
            Singleton<LogManager>.Instance.StartWatch();
        }

        /// <summary>
        /// 账号登陆按钮
        /// </summary>
        public void DebugLogin()
        {
            // An empty account shows a prompt and stops; an empty password is accepted.
            if (string.IsNullOrEmpty(DebugLoginView.AccountId.text))
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("请输入用户名");
                return;
            }

            // The typed values are stored in the shared LoginModel before Login runs, because
            // Login reads them back from there.
            Singleton<LoginModel>.Instance.AccountId = DebugLoginView.AccountId.text;
            Singleton<LoginModel>.Instance.Password = DebugLoginView.Password.text;
            Login();
        }

        public void GuestLogin()
        {
            // Guest login passes the fixed arguments "false" and "0" to the SDK. YYBLogin uses the
            // same first argument with the caller's parameter.
            AllSDKManager.Login("false", "0");
        }


        private void Login()
        {
            // Writes the model values back into the input fields, so the fields show whatever
            // LoginModel holds when the signal is dispatched.
            DebugLoginView.AccountId.text = Singleton<LoginModel>.Instance.AccountId;
            DebugLoginView.Password.text = Singleton<LoginModel>.Instance.Password;
            // Dispatches LoginEnterSignal with true; the signal's command carries the login from
            // here.
            SignalManager.CommandSignalManager.LoginEnterSignal.Dispatch(true);
        }

        public void YYBLogin(string loginParam)
        {
            AllSDKManager.Login("false", loginParam);
        }

    }
}
