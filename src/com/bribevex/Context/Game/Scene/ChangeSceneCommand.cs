/*
 * Runs a scene change as a chain of steps. Execute queues the start of the change on the task
 * queue. UnloadOldScene then runs as a coroutine that records the scene being left, closes its UI
 * and clears the scene managers over several frames. StartToLoadSceneAsync updates the model,
 * restores or opens UI, frees unused resources and dispatches LoadSceneSignal. The injected Param
 * is read at every step, and SceneModel's IsChangeScene flag and OpenedScenes stack are shared
 * with the rest of the scene code. The return path depends on entries pushed by earlier forward
 * changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Audio;
using com.bribevex.Context.UI;
using DataPacker;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.bribevex.Context.Game.Scene
{
    public class ChangeSceneCommand : SceneBaseCommand
    {
        /// <summary>
        /// Copied into Model.NextLoadingCloseDelayTime each time a change starts.
        /// </summary>
        public static float ChangeSceneCloseDelayTime = 0.05f;

        [Inject]
        public CommandParam Param { get; set; }

        public override void Execute()
        {
            Time.timeScale = 1;

            Singleton<UIModel>.Instance.IsUIMaskShow = false;

            // This runs before CurrentSceneId is overwritten. A current id that is not a defined
            // SceneId means no scene has been entered yet, so this change counts as the first
            // entry.
            Model.IsFirstEnterScene = !TypeUtils.IsEnumDefined<SceneId>(Model.CurrentSceneId);

            // The condition passed with the action reads IsChangeScene, which the action itself
            // sets to true. This command never sets it back to false.
            ManagerMediator.TaskQueueManager.DelayAction(null, () =>
            {
                Model.IsChangeScene = true;
                Singleton<LogManager>.Instance.StartWatch();
                Model.NextLoadingCloseDelayTime = ChangeSceneCloseDelayTime;
                Singleton<SceneSignalManager>.Instance.CommandSignalManager.ShowOrHideSceneLoadingSignal.Dispatch(true);
                ContextEntranceUtils.StaticStartCoroutine(UnloadOldScene());
            }, () => !Model.IsChangeScene);
        }

        private IEnumerator UnloadOldScene()
        {
            Singleton<LogManager>.Instance.PrintWatch("卸载旧场景");
            yield return null;

            // A forward change pushes the scene being left, together with its open full-screen and
            // popup UI names, so a later return can restore them. A return pushes nothing.
            if (!Param.IsReturnToOldScene)
                Model.OpenedScenes.Add(SceneModel.OpenedSceneData.SetValue(new SceneModel.OpenedSceneData(),
                        Model.CurrentSceneId,
                        ContainerUtils.ToList(UIModel.FullScreenUINames, null),
                        UIModel.PopupUINames));
            GameObjectHelper.SetActiveSilent(UIModel.GuangBoColumn, false);
            UISignalManager.ShowOrHideSceneBackgroundSignal.Dispatch(false, TypeUtils.GetEnumInvalid<SpriteId>());
            GameObjectHelper.SetActiveSilent(UIModel.BattleCanvas.gameObject, false);
            UISignalManager.CloseAllUIBeforeChangeSceneSignal.Dispatch();

            Singleton<UIModel>.Instance.IsShowWaitServerResponse = false;
            if (ManagerMediator.UIDynamicEffectManager != null)
                ManagerMediator.UIDynamicEffectManager.Clear();

            ManagerMediator.AudioManager.UnPauseAudio(AudioManager.AudioSetType.Music);
            
            ManagerMediator.DynamicSceneManager.Clear();

            ManagerMediator.ActorObjectManager.Destroy();
            ManagerMediator.EffectManager.Clear();
            ManagerMediator.PrefabPoolManager.DeleteAllPrefabPools();
            // These yields spread the teardown over separate frames.
            yield return null;

            UIModel.DestroyAllCachedUIViews();
            yield return null;

            // Yielding the nested enumerator means loading starts only after the unload steps
            // above have finished.
            yield return StartToLoadSceneAsync();
        }

        private IEnumerator StartToLoadSceneAsync()
        {
            Model.IsPreloadSceneComplete = false;
            Model.IsPreloadOtherComplete = false;

            Model.CurrentSceneId = Param.SceneId;

            // MemberwiseClone is shallow, so the clone shares Param's delegates. It is taken
            // before AfterShowCameraAction is cleared below, so the clone still holds that action.
            var combinedParam = Param.Clone() as CommandParam;
            ShowUIsAfterChangeScene(combinedParam);

            while (AbstractResourceLoader.UnUsesLoaders.Count > 0)
            {
                AbstractResourceLoader.DoGarbageCollect();
            }

            // Yielding the AsyncOperation waits until Unity finishes unloading unused assets, and
            // only then does the managed collection run.
            yield return Resources.UnloadUnusedAssets();

            GC.Collect();

            // Listeners are cleared first so callbacks from an earlier change cannot fire for this
            // load. Only this change's actions are attached.
            SignalManager.CommandSignalManager.OnLoadSceneFinishStep2Signal.RemoveAllListeners();
            if (Param.EndAction != null)
                SignalManager.CommandSignalManager.OnLoadSceneFinishStep2Signal.AddListener(Param.EndAction.Invoke);
            SignalManager.CommandSignalManager.OnAfterShowCameraSignal.RemoveAllListeners();
            if (Param.AfterShowCameraAction != null)
            {
                SignalManager.CommandSignalManager.OnAfterShowCameraSignal.AddListener(Param.AfterShowCameraAction.Invoke);
                // Only the camera action is cleared from Param; EndAction stays set.
                Param.AfterShowCameraAction = null;
            }

            SignalManager.CommandSignalManager.LoadSceneSignal.Dispatch();
        }

        private void ShowUIsAfterChangeScene(CommandParam param)
        {
            if (param.IsReturnToOldScene)
            {
                // Scans from the newest entry for the target scene and drops every entry above it.
                // For example, [A,B,C,D] returning to B gives RemoveRange(2, 2), which leaves
                // [A,B]. If the scene is not found, the stack is left unchanged.
                for (var i = Model.OpenedScenes.Count - 1; i >= 0; i--)
                {
                    if (Model.OpenedScenes[i].SceneId == param.SceneId)
                    {
                        if (i != Model.OpenedScenes.Count - 1)
                        {
                            Model.OpenedScenes.RemoveRange(i + 1, Model.OpenedScenes.Count - 1 - i);
                        }
                        break;
                    }
                }

                // The top entry, which is the target scene when it was found, refills UIModel's
                // full-screen and popup name lists.
                if (Model.OpenedScenes.Count > 0)
                    Model.OpenedScenes[Model.OpenedScenes.Count - 1].GetValue(UIModel.FullScreenUINames,
                        UIModel.PopupUINames);

                if (TypeUtils.IsEnumDefined<UIDefine.Name>(param.UIName))
                {
                    UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam {UIName = param.UIName});
                }
                else
                {
                    // With no valid UIName, the former UIs are reopened, and SharpPuzzleHall is
                    // passed along.
                    UISignalManager.BackOpenFormerUIsSignal.Dispatch(UIDefine.Name.SharpPuzzleHall);
                }
            }
            else
            {
                if (TypeUtils.IsEnumDefined<UIDefine.Name>(param.UIName))
                    UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam {UIName = param.UIName});
            }
        }

        public class CommandParam : ICloneable
        {
            public Action EndAction;

            public bool IsReturnToOldScene;

            public object Clone()
            {
                return MemberwiseClone();
            }

            public Action AfterShowCameraAction;

            /// <summary>
            /// Both ids default to their enum's invalid value, so on the forward path an unset
            /// UIName opens nothing.
            /// </summary>
            public SceneId SceneId = TypeUtils.GetEnumInvalid<SceneId>();

            public UIDefine.Name UIName = TypeUtils.GetEnumInvalid<UIDefine.Name>();
        }
    }
}
