/*
 * Bootstraps the game as a persistent root object: Awake registers it as the singleton and
 * entrance, keeps it and the main camera across scene loads, and starts a coroutine that sets up
 * managers and SDK singletons. That coroutine then subscribes their ticks to the events forwarded
 * from Update and FixedUpdate, and finally creates the GameContext. On mobile, pause and focus
 * callbacks share two flags to decide when to raise WhenAppInactive and WhenAppActive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game
{
    public class GameRoot : ContextRoot<GameRoot, GameContext>
    {

        /// <summary>
        /// Set on the first pause callback and cleared only after WhenAppActive is raised.
        /// </summary>
        private bool _isPause;
        /// <summary>
        /// Set by a pause or focus callback that arrives while already paused; WhenAppActive needs
        /// both flags set.
        /// </summary>
        private bool _isFocus;

        /// <summary>
        /// Static, so the quit state stays readable after this instance is destroyed.
        /// </summary>
        private static bool _isApplicationQuited;

        public static bool IsApplicationQuited
        {
            get{ return _isApplicationQuited;}
        }

        
        private void Awake()
        {
            s_Instance = this;

            ContextEntranceUtils.Entrance = Entrance.Game;
            ContextEntranceUtils.EntranceRoot = this;

            //默认部分
            DontDestroyOnLoad(gameObject);
            DontDestroyOnLoad(Camera.main);
            Application.targetFrameRate = 30;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Init();
        }


        private void Update()
        {
            // Raising an event with no subscribers would throw, so every forwarder checks for null
            // first.
            if(UpdateEvent == null)
            {
                return;
            }
            UpdateEvent(Time.deltaTime);
        }

        private void FixedUpdate()
        {
            if(FixedUpdateEvent == null)
            {
                return;
            }
            FixedUpdateEvent(Time.fixedDeltaTime);
        }

        private void LateUpdate()
        {
            if(LateUpdateEvent == null)
            {
                return;
            }
            LateUpdateEvent(Time.deltaTime);
        }

        public event Action<float> UpdateEvent;
        public event Action<float> FixedUpdateEvent;
        public event Action<float> LateUpdateEvent;
        
        protected override void OnDestroy()
        {
            if(DestroyEvent != null)
            {
                DestroyEvent();
            }

            System.GC.Collect();
        }

        public event Action DestroyEvent;

        private void OnEnable()
        {
            _isPause = false;
            _isFocus = false;
        }

        private void OnApplicationPause()
        {
            if(!Application.isMobilePlatform)
            {
                return;
            }

            LogManager.Log("OnApplicationPause isPause " + _isPause + " isFocus " + _isFocus);

            // Only the first pause of a cycle raises WhenAppInactive; a repeated pause marks focus
            // instead.
            if(!_isPause)
            {
                if(WhenAppInactive != null)
                {
                    WhenAppInactive();
                }
            }
            else
            {
                _isFocus = true;
            }

            _isPause = true;
        }

        private void OnApplicationFocus()
        {
            if(!Application.isMobilePlatform)
            {
                return;
            }

            LogManager.Log("OnApplicationPause isPause " + _isPause + " isFocus " + _isFocus);

            // For example, pause raises inactive and sets _isPause, then the first focus only sets
            // _isFocus, so the second focus raises WhenAppActive and resets both flags.
            if(_isFocus && _isPause)
            {
                if(WhenAppActive != null)
                {
                    WhenAppActive();
                }
                _isPause = false;
                _isFocus = false;
            }

            // Runs after the reset above, so a callback that just raised WhenAppActive leaves
            // _isFocus false.
            if(_isPause)
            {
                _isFocus = true;
            }
        }

        public event Action WhenAppActive;
        public event Action WhenAppInactive;

        private void OnApplicationQuit()
        {
            // Logs only the first quit callback.
            if(!_isApplicationQuited)
            {
                
                LogManager.LogInfo("OnApplicationQuit!");
            }
            
            _isApplicationQuited = true;
        }

        private void OnClickEscape()
        {
            UnitySingletonPersistent<SDK.PlatformDevice>.Instance.QuitApp();
        }

        void Init()
        {
            ContextEntranceUtils.StaticStartCoroutine(InitAsync());

        }



        IEnumerator InitAsync()
        {

            Singleton<IFix.InjectFix>.Instance.Inject();

            Singleton<UIModel>.Instance.UICanvasGo = GameObject.FindWithTag(Tag.UIRoot.ToString());

            // Without the UI canvas the coroutine ends here, so no ticks are subscribed and
            // Context is never created.
            if (null == Singleton<UIModel>.Instance.UICanvasGo)
            {
                LogManager.LogError("无法找到UICanvasGo");
                yield break;
            }
            Singleton<LogManager>.Instance.StartWatch();
            //先初始化全局伪随机数
            DateTime t1 = DateTime.Now;
            t1 = t1.ToUniversalTime();
            // ToBinary returns a long, and the cast keeps only its low 32 bits as the seed.
            UnityEngine.Random.InitState((int)t1.ToBinary());


            Singleton<LogManager>.Instance.PrintWatch("GameRoot:Init");

            // CommonManager must finish its async init before the SDK starts and before its Tick
            // is subscribed.
            yield return Singleton<CommonManager>.Instance.InitAsync();

            Singleton<LogManager>.Instance.PrintWatch("CommonManager.Instance.Init");

            yield return null;

            UnitySingletonPersistent<SDK.UnitySDKManager>.Instance.Init();

            // Ticks are added only now, so Update forwards nothing until initialization has
            // reached this point.
            UpdateEvent += Singleton<CommonManager>.Instance.Tick;

            UpdateEvent += UnitySingletonPersistent<SDK.UnitySDKManager>.Instance.Tick;
            FixedUpdateEvent += UnitySingletonPersistent<SDK.UnitySDKManager>.Instance.FixedTick;

            UnitySingletonPersistent<SDK.InputDevice>.Instance.OnEscapeSignal.AddListener(OnClickEscape);

            yield return null;

            SDK.GameObjectHelper.TouchComponent<ClientDebug>(this.gameObject);

            // Created last, after every subscription and component is in place.
            ContextRoot<GameRoot, GameContext>.s_Instance.Context = new GameContext(this);

            yield return null;
        }
    }
}
