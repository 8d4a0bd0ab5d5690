/*
 * Bootstraps the app as a persistent singleton and sets up the managers and UI it needs. It relays
 * Unity frame, pause and focus callbacks to subscribers through events. Startup runs as a
 * coroutine: it seeds the random generator, initialises the SDK, UI and data managers, downloads
 * resources, then builds the game root and loading canvas. The shell then waits until other code
 * sets ContextEntranceUtils.CanShellDestory to true, ends the loading view and destroys itself,
 * raising DestroyEvent on the way out.
 */
using com.bribevex.Common;
using com.bribevex.Context;
using System;
using System.Collections;
using UnityEngine;

namespace com.bribevex.shell
{
    public class Shell : UnitySingletonPersistent<Shell>
    {
        private bool _isPause;
        private bool _isFocus;

        /// <summary>
        /// Static, so it stays readable after the shell object itself has been destroyed.
        /// </summary>
        private static bool _isApplicationQuited;
        public static bool IsApplicationQuited
        {
            get
            {
                return _isApplicationQuited;
            }
        }

        [SerializeField]
        private GameObject _canvasGo;

        [SerializeField]
        private ShellLoadingUIView _shellLoadingView;

        [SerializeField]
        private ShellMessageBoxUIView _shellMessageBoxView;

        [SerializeField]
        private UnityEngine.EventSystems.EventSystem _eventSystem;
        private bool _isLoaded = false;

        private void Awake()
        {
            // CanShellDestory starts false so that the wait in InitNext holds the shell alive
            // until the game side sets it to true.
            ContextEntranceUtils.EntranceRoot = this;
            ContextEntranceUtils.CanShellDestory = false;
            Application.targetFrameRate = 30;

            DontDestroyOnLoad(gameObject);
            Init();
        }

        public event Action<float> UpdateEvent;

        private void Update()
        {
            // Skips the call when nothing has subscribed, since invoking a null delegate would
            // throw.
            if (null == UpdateEvent)
            {
                return;
            }
            UpdateEvent(Time.deltaTime);
        }

        public event Action<float> FixedUpdateEvent;

        private void FixedUpdate()
        {
            if (null == FixedUpdateEvent)
            {
                return;
            }
            FixedUpdateEvent(Time.fixedDeltaTime);
        }

        public event Action<float> LateUpdateEvent;

        private void LateUpdate()
        {
            if (null == LateUpdateEvent)
            {
                return;
            }
            LateUpdateEvent(Time.deltaTime);
        }

        public event Action DestroyEvent;

        protected override void OnDestroy()
        {
            // Subscribers are notified before the forced collection, so they can drop their
            // references first.
            if (null != DestroyEvent)
            {
                DestroyEvent();
            }
            GC.Collect();
        }

        public event Action WhenAppActive;

        public event Action WhenAppInactive;

        private void OnEnable()
        {
            // Clearing both flags restarts the pause/focus cycle each time the component is
            // enabled.
            _isPause = false;
            _isFocus = false;
        }

        // 锁定 屏幕 开/关
        private void OnApplicationPause()
        {
            if (!Application.isMobilePlatform)
            {
                return;
            }
            LogManager.Log(new object[]
				    {
					    "OnApplicationPause isPause " + _isPause + " isFocus " + _isFocus
				    });
            // The first pause call fires WhenAppInactive; a later pause call while already paused
            // only marks focus as pending.
            if (_isPause)
            {
                _isFocus = true;
            }
            else
            {
                if (null != WhenAppInactive)
                {
                    WhenAppInactive();
                }
            }
            _isPause = true;
        }

        // 锁定 屏幕 开 时候，再打开app 触发
        private void OnApplicationFocus()
        {
            if (!Application.isMobilePlatform)
            {
                return;
            }
            LogManager.Log(new object[]
				    {
					    "OnApplicationPause isPause " + _isPause + " isFocus " + _isFocus
				    });
            // Trace: pause sets _isPause. The next focus call sees _isFocus false, skips this
            // branch and sets _isFocus below. The focus call after that finds both flags set,
            // fires WhenAppActive and clears them. So the app counts as active again only on the
            // second focus call after a pause.
            if (_isFocus && _isPause)
            {
                if (null != WhenAppActive)
                {
                    WhenAppActive();
                }

                _isPause = false;
                _isFocus = false;
            }

            // app 打开前，屏幕 一定是 被锁定了
            if (_isPause)
            {
                _isFocus = true;
            }
        }

        private void OnApplicationQuit()
        {
            // Logs only the first quit, even if the callback runs again.
            if (!_isApplicationQuited)
            {
                LogManager.LogInfo(new object[]
					    {
						    "OnApplicationQuit!"
					    });
            }
            _isApplicationQuited = true;
        }

        private void Init()
        {
            ContextEntranceUtils.StaticStartCoroutine(InitAsync());
        }

        private IEnumerator InitAsync()
        {
            DateTime utc = new DateTime();
            utc = DateTime.Now.ToUniversalTime();
            // Seeds Unity's generator from the current UTC time, with ToBinary's 64-bit value cut
            // down to an int.
            UnityEngine.Random.InitState((int)utc.ToBinary());

            // init some single case
            UnitySingletonPersistent<ShellUnitySDKManager>.Instance.Init();
            Singleton<UIManager>.Instance.Init(_canvasGo, _shellLoadingView, _shellMessageBoxView);
            UpdateEvent += new Action<float>(Singleton<CommonManager>.Instance.Tick);
            UpdateEvent += new Action<float>(UnitySingletonPersistent<ShellUnitySDKManager>.Instance.Tick);
            // Data registration finishes before InitNext starts downloading.
            yield return Singleton<DataManager>.Instance.RegisterAsync();
            yield return InitNext();
        }

        public IEnumerator InitNext()
        {
            yield return UnitySingletonPersistent<DownloadManager>.Instance.StartToDownloadAsync();
            // Turns off the shell's own EventSystem before the game UI is created.
            _eventSystem.gameObject.SetActive(false);
            UnitySingletonPersistent<DownloadManager>.Instance.DeleteOldResource();

            _shellLoadingView.StartToLoadResource();

            // Runs to completion in this same frame; it is not a coroutine despite its name.
            StartGameAsync();

            // Polled once per frame until the flag is set elsewhere; until then the loading view
            // stays up.
            yield return new WaitUntil(() =>
            {
                return ContextEntranceUtils.CanShellDestory;
            });
            _shellLoadingView.EndToLoadResource();

            // Waits one frame after ending the loading view and then destroys the shell.
            yield return null;
            Destroy(gameObject);
        }

        private IEnumerator PlayMovieAsync()
        {
            Handheld.PlayFullScreenMovie("Videos/Openning/OpeningCG.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
            yield return new WaitForEndOfFrame();
        }

        private void StartGameAsync()
        {
            // The _isLoaded flag makes sure GameRoot and the canvas are created only once.
            if (_isLoaded)
            {
                return;
            }

            // UICanvas
            GameObject uiCanvasGo = SDK.GameObjectHelper.Instantiate(Resources.Load(PathUtils.GetPathWithoutExtension("Prefabs/UIs/UICanvas.prefab")) as GameObject);

            // gameroot
            var gameRootObject = new GameObject("GameRoot");
            Context.Game.GameRoot gameRoot = null;
            gameRoot = gameRootObject.AddComponent<Context.Game.GameRoot>();
            _isLoaded = true;

            // Putting the canvas under GameRoot ties its lifetime to the game root.
            uiCanvasGo.transform.parent = gameRoot.transform;

            ChannelSDK.AllSDKManager.InitAndroid();
        }
    }
}
