/*
 * Static facade that reaches the game's managers through two singletons: Singleton<CommonManager>
 * and UnitySingletonPersistent<UnitySDKManager>. Every getter reads the singleton's Instance when
 * it is called and stores nothing, so callers always get whatever the owning manager holds at that
 * moment. Logic-side managers come from CommonManager: data, config, text, GUIDs, both time
 * managers, the task queue and both daily-refresh managers. Unity-side objects come from
 * UnitySDKManager: the game record, screen device, cameras, audio, effects, actors, scenes and
 * prefab pools.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Audio;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex
{
    /// <summary>
    /// 管理器中介：统一取得 CommonManager 与 UnitySDKManager 持有的各个管理器
    /// </summary>
    public static class ManagerMediator
    {
        /// <summary>
        /// Kept private so callers use the specific getters instead of the whole manager.
        /// </summary>
        private static CommonManager CommonManager
        {
            get { return Singleton<CommonManager>.Instance; }
        }

        private static UnitySDKManager UnitySDKManager
        {
            get { return UnitySingletonPersistent<UnitySDKManager>.Instance; }
        }

        public static DataManager DataManager
        {
            get { return CommonManager.DataManager; }
        }

        public static ConfigManager ConfigManager
        {
            // ConfigManager and TextDict are read through DataManager, so they are always
            // DataManager's current members.
            get { return CommonManager.DataManager.ConfigManager; }
        }

        public static TextDict TextDict
        {
            get { return CommonManager.DataManager.TextDict; }
        }

        public static GuidGenerator GuidGenerator
        {
            get { return CommonManager.GuidGenerator; }
        }

        public static SystemTimeManager SystemTimeManager
        {
            get { return CommonManager.SystemTimeManager; }
        }

        /// <summary>
        /// A separate manager from SystemTimeManager; both are fetched from CommonManager.
        /// </summary>
        public static CentreServerSystemTimeManager CentreServerSystemTimeManager
        {
            get { return CommonManager.CentreServerSystemTimeManager; }
        }

        public static TaskQueueManager TaskQueueManager
        {
            get { return CommonManager.TaskQueueManager; }
        }

        public static DailyRefreshTimeManager DailyRefreshTimeManager
        {
            get { return CommonManager.DailyRefreshTimeManager; }
        }

        public static CentreServerDailyRefreshTimeManager CentreServerDailyRefreshTimeManager
        {
            get { return CommonManager.CentreServerDailyRefreshTimeManager; }
        }

        /// <summary>
        /// The saved player record that SharpPuzzleModel and AntiAddictionManager read and save
        /// through.
        /// </summary>
        public static GameRecord GameRecord
        {
            get { return UnitySDKManager.GameRecord; }
        }

        public static ScreenDevice ScreenDevice
        {
            get { return UnitySDKManager.ScreenDevice; }
        }

        public static Camera SceneCamera
        {
            get { return UnitySDKManager.SceneCamera; }
        }

        /// <summary>
        /// The only settable property; the setter writes straight into UnitySDKManager, so later
        /// reads return the new camera.
        /// </summary>
        public static Camera SceneCameraTemp
        {
            get { return UnitySDKManager.SceneCameraTemp; }
            set { UnitySDKManager.SceneCameraTemp = value; }
        }

        public static AudioManager AudioManager
        {
            get { return UnitySDKManager.AudioManager; }
        }

        public static UIDynamicEffectManager UIDynamicEffectManager
        {
            get { return UnitySDKManager.UIDynamicEffectManager; }
        }

        public static EffectManager EffectManager
        {
            get { return UnitySDKManager.EffectManager; }
        }

        public static EffectSegmentManager EffectSegmentManager
        {
            get { return UnitySDKManager.EffectSegmentManager; }
        }

        public static ActorObjectManager ActorObjectManager
        {
            get { return UnitySDKManager.ActorObjectManager; }
        }

        public static DynamicSceneManager DynamicSceneManager
        {
            get { return UnitySDKManager.DynamicSceneManager; }
        }

        public static PrefabPoolManager PrefabPoolManager
        {
            get { return UnitySDKManager.PrefabPoolManager; }
        }

        /// <summary>
        /// Same type as PrefabPoolManager but read from a different UnitySDKManager member.
        /// </summary>
        public static PrefabPoolManager ScenePreloadedPrefabPoolManager
        {
            get { return UnitySDKManager.ScenePreloadedPrefabPoolManager; }
        }
    }
}
