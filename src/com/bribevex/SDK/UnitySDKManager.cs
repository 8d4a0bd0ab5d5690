/*
 * A persistent singleton that builds the game's shared managers in Awake and passes frame time to
 * some of them through Tick. Awake must have run before any property is read. Init then passes 720
 * by 1280 to ScreenDevice.Load. The audio manager is not built in Awake but on first access.
 */
using com.bribevex.Common;
using com.bribevex.SDK.Audio;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 游戏内的SDK管理器：场景相机、屏幕、存档、音频、特效、角色、动态场景与预设池
    /// </summary>
    public class UnitySDKManager : UnitySingletonPersistent<UnitySDKManager>
    {
        /// <summary>
        /// Child object holding the scene preload pool, kept apart from the main pool rooted at
        /// this object.
        /// </summary>
        private const string ScenePreloadedRootName = "ScenePreloadedRoot";

        private AudioManager _audioManager;

        public Camera SceneCamera { get; set; }

        /// <summary>
        /// 临时替换场景相机时保存的原相机
        /// </summary>
        public Camera SceneCameraTemp { get; set; }

        public ScreenDevice ScreenDevice { get; private set; }

        public GameRecord GameRecord { get; private set; }

        /// <summary>
        /// 音频管理器在首次使用时创建（构造时会读取场景相机）
        /// </summary>
        public AudioManager AudioManager
        {
            // If nothing has read it before, the first Tick creates it.
            get { return _audioManager ?? (_audioManager = new AudioManager(transform)); }
        }

        public PrefabPoolManager PrefabPoolManager { get; private set; }

        public PrefabPoolManager ScenePreloadedPrefabPoolManager { get; private set; }

        public EffectManager EffectManager { get; private set; }

        public EffectSegmentManager EffectSegmentManager { get; private set; }

        public UIDynamicEffectManager UIDynamicEffectManager { get; private set; }

        public ActorObjectManager ActorObjectManager { get; private set; }

        public DynamicSceneManager DynamicSceneManager { get; private set; }

        private void Awake()
        {
            // Camera.main is the first enabled camera tagged MainCamera, or null if none exists
            // yet.
            SceneCamera = Camera.main;
            ScreenDevice = new ScreenDevice();
            GameRecord = new GameRecord();
            PrefabPoolManager = new PrefabPoolManager(transform);
            // Reuses an existing child with that name, so an object that already has one does not
            // get a second root.
            var scenePreloadedRoot = transform.Find(ScenePreloadedRootName);
            if (null == scenePreloadedRoot)
            {
                scenePreloadedRoot = new GameObject(ScenePreloadedRootName).transform;
                scenePreloadedRoot.parent = transform;
            }
            ScenePreloadedPrefabPoolManager = new PrefabPoolManager(scenePreloadedRoot);
            EffectManager = new EffectManager(transform);
            EffectSegmentManager = new EffectSegmentManager();
            UIDynamicEffectManager = new UIDynamicEffectManager();
            ActorObjectManager = new ActorObjectManager(transform);
            DynamicSceneManager = new DynamicSceneManager(transform);
        }

        public void Init()
        {
            ScreenDevice.Load(new Vector2(720, 1280));
        }

        public void Tick(float deltaTimeInSecond)
        {
            AudioManager.Tick(deltaTimeInSecond);
            EffectSegmentManager.Tick(deltaTimeInSecond);
            // Only audio, effect segments and actors receive the frame time here.
            ActorObjectManager.Tick(deltaTimeInSecond);
        }

        public void FixedTick(float deltaTimeInSecond)
        {
        }
    }
}
