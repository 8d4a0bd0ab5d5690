/*
 * Scene loading runs as a task queue kept on the model. Its one task starts background music after
 * a frame and dispatches the preload signal, and Model.IsPreloadComplete is passed as the queue's
 * condition. When the queue finishes, AfterSceneLoad drops it and dispatches two finish signals
 * around the loading-screen decision. It then marks the scene change done.
 */
using System.Collections;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Audio;
using DG.Tweening;
using UnityEngine;

namespace com.bribevex.Context.Game.Scene
{
    public class LoadSceneCommand : SceneBaseCommand
    {
        public override void Execute()
        {
            Model.LoadSceneTaskQueue = ManagerMediator.TaskQueueManager.Create().AddTaskQueue(() =>
            {
                LogManager.Instance.PrintWatch("加载场景");

                ContextEntranceUtils.StaticStartCoroutine(PlayBgmAudio());
                SignalManager.CommandSignalManager.PreloadSceneSignal.Dispatch();
            }, null, null, () => Model.IsPreloadComplete, 0);

            Model.LoadSceneTaskQueue.Start(AfterSceneLoad);
        }
        
        //加载完成后，初始化模型
        private void AfterSceneLoad()
        {
            Model.LoadSceneTaskQueue = null;
            SignalManager.CommandSignalManager.OnLoadSceneFinishStep1Signal.Dispatch();
            // The loading screen is hidden in every case except a Combat scene entered while the
            // entrance is not Game; in that case it stays up.
            if (Entrance.Game == ContextEntranceUtils.Entrance ||
                SceneType.Combat != Model.Template.SceneType || Model.Template.SceneType == SceneType.Login)
            {
                Singleton<SceneSignalManager>.Instance.CommandSignalManager.ShowOrHideSceneLoadingSignal.Dispatch(false);
            }
            SignalManager.CommandSignalManager.OnLoadSceneFinishStep2Signal.Dispatch();
            
            //场景加载完成
            Model.IsChangeScene = false;

            // This is set only after both finish signals have gone out.
            ContextEntranceUtils.CanShellDestory = true;
        }
        
        //播放背景音乐
        private IEnumerator PlayBgmAudio()
        {
            //等在一帧
            yield return new WaitForEndOfFrame();

            //播放背景音乐
            if (ManagerMediator.GameRecord.System.IsMusicOn &&
                Singleton<SceneModel>.Instance.NextLoadingCloseDelayTime <= ChangeSceneCommand.ChangeSceneCloseDelayTime && 
                TypeUtils.IsEnumDefined(Model.Template.NormalBgmAudioId))
            {
                // Music plays only when it is enabled, the next loading close delay is no more
                // than ChangeSceneCommand.ChangeSceneCloseDelayTime, and the BGM id is a defined
                // enum value.
                ManagerMediator.AudioManager.PlayAudio(Model.Template.NormalBgmAudioId);
            }
            
            if (!ManagerMediator.GameRecord.System.IsSoundEffectOn)
            {
                ManagerMediator.AudioManager.StopAudio(AudioManager.AudioSetType.Short);
            }
            
            // The music channel is unmuted whatever the music and sound settings are.
            ManagerMediator.AudioManager.SetMute(AudioManager.AudioSetType.Music, false);
        }
    }
}
